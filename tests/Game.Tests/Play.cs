// Shared test helper: the scene as the host builds it, a fresh data folder, simulated time.
using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public static class Play
    {
        /// <summary>A new scene with a fresh PlayerPrefs folder and a known seed, after its first second.</summary>
        public static void NewScene(int seed)
        {
            string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
            Engine.Reset();
            UnityEngine.Random.InitState(seed);
            Commands.Wait = seconds => Engine.Run(seconds);
            Commands.QuitRequested = false;
            Engine.SceneBuilder = Scene.Build;
            Engine.LoadScene();
            Engine.Run(1f);
        }

        /// <summary>The cowries in the air land showing these faces ("1100": two face-1); CowrieManager counts them itself.</summary>
        public static void Land(string faces)
        {
            CowrieManager.Instance.DestroyCowries();
            Engine.Step(0.02f);
            foreach (char face in faces)
            {
                new GameObject(face.ToString()).tag = "cowrie";
            }
            CowrieManager.Instance.SpinCompleted = 4;
            Engine.Step(0.02f);
            CowrieManager.Instance.DestroyCowries();
            Engine.Step(0.02f);
        }

        /// <summary>One host command (click, set, touch, wait, show), as a player types it.</summary>
        public static string Do(string command)
        {
            return Commands.Run(command);
        }
    }
}
