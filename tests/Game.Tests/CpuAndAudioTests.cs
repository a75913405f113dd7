// ArtificialInteligencManager: a game against the CPU and its choice of pawn.
// AudioManager: the sound and music switches.
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Both the CPU seat, playerTwo, and the human seat, shown as MyPlayer, throw here. Play.Land
    /// fixes the faces where a test needs them.
    /// </summary>
    public class CpuAndAudioTests
    {
        static void StartCpuGame()
        {
            // A single-player game against the CPU, started from the menu.
            Play.Do("click startUpPanel OnSinglePlayerButtonClick");
            Play.Do("click selectCPUPlayerPanel OnPlayButtonClick");
            Play.Do("wait 1");
        }

        /// <summary>Lets time pass until the CPU seat's cowries are in the air.</summary>
        static void AwaitCpuThrow()
        {
            // The loop runs at most 500 steps of 0.02 s, ten seconds of game time. It stops once
            // four objects tagged cowrie exist and does not fail if they never appear.
            for (int i = 0; i < 500 && GameObject.FindGameObjectsWithTag("cowrie").Length < 4; i++)
            {
                Engine.Step(0.02f);
            }
        }

        /// <summary>Player one scores 1 with its last pawn; then the CPU seat's cowries are in the air.</summary>
        static void PlayerOneMovesThenCpuThrows()
        {
            StartCpuGame();
            Play.Do("click spinPanel OnSpinButtonClick");
            // A throw of "1000" scores 1, so playerOne#3 moves one cell and the turn passes to the
            // CPU.
            Play.Land("1000");
            Play.Do("touch playerOne#3");
            AwaitCpuThrow();
        }

        static string Sounds(string command)
        {
            // Console output is redirected for this one command only. The finally block restores
            // it even if the command throws.
            StringWriter output = new StringWriter();
            TextWriter old = Console.Out;
            Console.SetOut(output);
            try
            {
                Play.Do(command);
            }
            finally
            {
                Console.SetOut(old);
            }
            return output.ToString();
        }

        [Fact]
        public void CpuGame_PlayerMoves_CpuThrowsAndMovesByItself_TurnComesBack()
        {
            Play.NewScene(3);
            StartCpuGame();
            Play.Do("click spinPanel OnSpinButtonClick");
            Play.Do("wait 4");
            Play.Do("touch playerOne#0");
            Play.Do("wait 2");
            Assert.Equal("playerTwo", RoundManager.Instance.GetCurrentPlayerTag);
            Play.Do("wait 10");
            string screen = Play.Do("show");
            Assert.Contains("playerName=\"MyPlayer\"", screen);
            Assert.Contains("crown 53", screen);
            // The CPU counts as having moved once its four pawns are not all still on 35.
            Assert.DoesNotContain("playerTwo#0 35, playerTwo#1 35, playerTwo#2 35, playerTwo#3 35", screen);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void CpuChoice_CaptureBeforeLongerMove_CentreBeforePlainMove()
        {
            Play.NewScene(1);
            PlayerOneMovesThenCpuThrows();
            // On player two's path, index 1 is cell 25 and index 10 is cell 51. Player one's index
            // 7 is cell 14.
            BoardTests.Place("playerTwo#0", 1);
            BoardTests.Place("playerTwo#1", 10);
            BoardTests.Place("playerOne#0", 7);
            // A throw of 1100 scores 2. Pawn #0 goes from index 1 to index 3, cell 14, and takes
            // player one's pawn there, while #1 stays on 51.
            Play.Land("1100");
            Play.Do("wait 1.2");
            Assert.Equal("14", BoardTests.Cell("playerTwo#0"));
            Assert.Equal("51", BoardTests.Cell("playerTwo#1"));

            // The capture gives the CPU another throw, with the inner path now open.
            AwaitCpuThrow();
            // Index 21 is cell 23 and index 22 is cell 24. With 2 points, #0 reaches index 23, the
            // centre 33, and that is the move made.
            BoardTests.Place("playerTwo#0", 21);
            BoardTests.Place("playerTwo#1", 22);
            Play.Land("1100");
            Play.Do("wait 1.2");
            Assert.Equal("33", BoardTests.Cell("playerTwo#0"));
            Assert.Equal("24", BoardTests.Cell("playerTwo#1"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void Restart_DuringCpuThrow_EndsIt_PlayerOneThrowsAndScoresTheFacesShown()
        {
            Play.NewScene(1);
            PlayerOneMovesThenCpuThrows();
            // Player one's pawn is moved to index 10 (cell 11). After the restart the screen shows
            // it back on 53 with the rest.
            BoardTests.Place("playerOne#0", 10);
            // Two of the CPU's cowries have settled, two are still in the air.
            Play.Do("wait 2.2");
            // The reset is clicked while the CPU's throw is unfinished, and nine seconds pass
            // before player one spins.
            Play.Do("click gamePlayPanel OnResetGameButtonClick");
            Play.Do("wait 9");
            Play.Do("click spinPanel OnSpinButtonClick");
            // The cowries from the spin are removed, so only the four objects made below are
            // counted.
            CowrieManager.Instance.DestroyCowries();
            // Four face-1 cowries settle one after another, each counting itself.
            for (int i = 0; i < 4; i++)
            {
                Engine.Step(0.02f);
                new GameObject("1").tag = "cowrie";
                CowrieManager.Instance.SpinCompleted++;
            }
            Engine.Step(0.02f);
            string screen = Play.Do("show");
            // The four count as 4 points logged under MyPlayer's turn, and the pawns stay on their
            // starts.
            Assert.Contains("log \"MyPlayer's Tern..\" | Get [ 4 ] Points", screen);
            Assert.Contains("pawns playerOne#0 53, playerOne#1 53, playerOne#2 53, playerOne#3 53, playerTwo#0 35, playerTwo#1 35, playerTwo#2 35, playerTwo#3 35", screen);
            Assert.Contains("crown 53", screen);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void SoundOff_SilencesNextButton_AndStaysOffAfterSceneLoad()
        {
            Play.NewScene(1);
            Assert.Contains("[sound] click", Sounds("click startUpPanel OnSettingsButtonClick"));
            Play.Do("set sound off");
            // After "set sound off", the same button prints no sound line.
            Assert.DoesNotContain("[sound]", Sounds("click startUpPanel OnSettingsButtonClick"));
            Play.Do("wait 1.5");

            // The switch stays off across a reload of the level, and show reports sound=off.
            Application.LoadLevel(Application.loadedLevel);
            Play.Do("wait 1");
            Assert.DoesNotContain("[sound]", Sounds("click startUpPanel OnSettingsButtonClick"));
            Assert.Contains("sound=off", Play.Do("show"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void MusicSwitch_StartsAndStopsTheLoop()
        {
            Play.NewScene(1);
            Play.Do("click startUpPanel OnSettingsButtonClick");
            Play.Do("set music off");
            Play.Do("click startUpPanel OnSettingsButtonClick");
            Play.Do("wait 1.5");
            Play.Do("click startUpPanel OnMultiplayerButtonClick");
            Play.Do("click selectPlayerPanel OnPlayButtonClick");
            // The same musicSource is read before and after the in-game switch is used.
            AudioSource music = AudioManager.Instance.musicSource;
            Assert.False(music.isPlaying);

            Play.Do("click gamePlayPanel OnSettingButtonClick");
            // Turning music on from the in-game settings plays gameMusic in a loop, and turning it
            // off stops it.
            Play.Do("set music on");
            Assert.True(music.isPlaying);
            Assert.True(music.loop);
            Assert.Equal("gameMusic", music.clip.name);
            Play.Do("set music off");
            Assert.False(music.isPlaying);
            Assert.Empty(Engine.Errors);
        }
    }
}
