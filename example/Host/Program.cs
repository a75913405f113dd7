// The start: builds the scene, steps frames in real time and takes the player's commands from
// standard input between frames (one a frame). Usage: Host [--seed N] (or env GAME_SEED).
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        /// <summary>
        /// GAME_SEED is read first and any --seed overrides it; the loop keeps scanning, so the
        /// last --seed wins, and a value that is not an integer makes int.Parse throw.
        /// </summary>
        public static int Main(string[] args)
        {
            string seed = Environment.GetEnvironmentVariable("GAME_SEED");
            // Stopping at i + 1 < args.Length means a trailing --seed with no value is ignored.
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--seed")
                {
                    seed = args[i + 1];
                }
            }
            if (!string.IsNullOrEmpty(seed))
            {
                UnityEngine.Random.InitState(int.Parse(seed));
            }
            // The builder is set before LoadScene so that loading runs Scene.Build.
            Engine.SceneBuilder = Scene.Build;
            Engine.LoadScene();

            ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
            bool endOfInput = false;
            // Console.ReadLine blocks, so input is read on its own thread and the frame loop only
            // polls the queue; the thread is a background one, so it does not keep the process
            // alive.
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    lines.Enqueue(line);
                }
                // Set only after the last line is queued; the loop below exits once this flag is
                // set and the queue is empty.
                Volatile.Write(ref endOfInput, true);
            });
            reader.IsBackground = true;
            reader.Start();

            Stopwatch clock = Stopwatch.StartNew();
            // The game opens (its first frames run) before the player's first command.
            double last = 0, waitUntil = 0.1;
            // "wait" becomes a deadline instead of a block, so frames keep stepping while the time
            // passes.
            Commands.Wait = seconds => waitUntil = clock.Elapsed.TotalSeconds + seconds;
            while (!Engine.QuitRequested && !Commands.QuitRequested)
            {
                double now = clock.Elapsed.TotalSeconds;
                // Frame time is capped at 0.1 s, so after a stall the game advances at most 0.1 s
                // in one step.
                Engine.Step((float)Math.Min(now - last, 0.1));
                last = now;
                // At most one command runs per frame, and none before the deadline.
                if (now >= waitUntil)
                {
                    string line;
                    if (lines.TryDequeue(out line))
                    {
                        string output = Commands.Run(line);
                        if (!string.IsNullOrEmpty(output))
                        {
                            Console.WriteLine(output);
                        }
                    }
                    else if (Volatile.Read(ref endOfInput))
                    {
                        break;
                    }
                }
                // Sleeping 20 ms per pass limits the loop to about 50 frames a second.
                Thread.Sleep(20);
            }
            Engine.Quit();
            return 0;
        }
    }
}
