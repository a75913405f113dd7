// BoardManager: a local game through the scene, the statistics panel, and the rules the board rests on.
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Each test builds a new scene from a seed with Play.NewScene and drives it through Play.Do
    /// commands. Most tests end by checking that Engine.Errors is empty, so an error logged inside
    /// the scene also fails the test.
    /// </summary>
    public class BoardTests
    {
        /// <summary>
        /// Opens the local multiplayer menu, picks the combo item numbered by players, then starts
        /// the game. Every caller throws only after the one-second wait.
        /// </summary>
        static void StartLocal(int players)
        {
            Play.Do("click startUpPanel OnMultiplayerButtonClick");
            Play.Do("click selectPlayerPanel OnComboTiltButtonClick");
            Play.Do("click comboPanel OnItemSelect " + players);
            Play.Do("click selectPlayerPanel OnPlayButtonClick");
            Play.Do("wait 1");
        }

        /// <summary>The spin button, then the cowries land showing these faces.</summary>
        static void Throw(string faces)
        {
            // Play.Land follows the spin click directly, so the given faces decide the throw just
            // started. In the tests below, "1110" scores 3, "0000" scores 8, "1111" scores 4 and
            // "1000" scores 1.
            Play.Do("click spinPanel OnSpinButtonClick");
            Play.Land(faces);
        }

        /// <summary>The pawn the host calls "playerOne#0": that player's n-th pawn in creation order.</summary>
        internal static PawnScript Pawn(string name)
        {
            // p[0] is the tag and p[1] the position among active objects with that tag that carry
            // a PawnScript. A name without '#', or a position past the last pawn, throws instead
            // of returning null.
            string[] p = name.Split('#');
            return Engine.Objects.Where(go => go.CompareTag(p[0]) && go.activeInHierarchy).Select(go => go.GetComponent<PawnScript>())
                .Where(s => s != null).ElementAt(int.Parse(p[1]));
        }

        /// <summary>Stands the pawn on that index of its path, in its cell as its moves leave it.</summary>
        internal static void Place(string name, int index)
        {
            PawnScript pawn = Pawn(name);
            // cellIndex and the parent are set together, so the pawn's index and Cell, which reads
            // the parent's name, agree without any move being played. For example, index 14 on
            // player one's path is cell 51.
            pawn.cellIndex = index;
            // The board is keyed by the cell number as a string, taken from the pawn's own
            // walkTrough. The same index therefore lands on different cells for different players.
            pawn.transform.SetParent(BoardManager.Instance.GetBoard["" + pawn.walkTrough[index]].transform);
        }

        internal static string Cell(string name)
        {
            // Cell names are the two-digit numbers used in the paths, such as "53" for player
            // one's start.
            return Pawn(name).transform.parent.name;
        }

        static int Marks(string cell)
        {
            // Only indicators parented directly under the named cell are counted.
            return GameObject.FindGameObjectsWithTag("targetIndicator").Count(m => m.transform.parent.name == cell);
        }

        [Fact]
        public void LocalGame_ThrowThenTouch_PawnStandsOnMarkedCellAndTurnPasses()
        {
            // Seed 3 makes the spin score 2. Player one's marked cell is therefore index 2 of its
            // path, which is 55.
            Play.NewScene(3);
            StartLocal(2);
            Play.Do("click spinPanel OnSpinButtonClick");
            Play.Do("wait 4");
            Assert.Equal(2, RoundManager.Instance.Points);
            Assert.Matches("(?m)^marks 55$", Play.Do("show"));
            // Touching a rival's pawn during player one's turn moves nothing: both pawns are
            // checked still on their starts, 53 and 35.
            Play.Do("touch playerTwo#0");
            Play.Do("wait 1");
            Assert.Equal("53", Cell("playerOne#0"));
            Assert.Equal("35", Cell("playerTwo#0"));
            // After the move, the crown on 35 (player two's start) and the spin panel naming
            // playerTwo both show that the turn has passed. No marks remain.
            Play.Do("touch playerOne#0");
            Play.Do("wait 3");
            string screen = Play.Do("show");
            Assert.Contains("playerOne#0 55,", screen);
            Assert.Contains("crown 35", screen);
            Assert.Contains("playerName=\"playerTwo\"", screen);
            // (?m) lets ^ and $ match at each line, so the whole marks line must be exactly "-".
            Assert.Matches("(?m)^marks -$", screen);

            // No move before player two has thrown.
            Play.Do("touch playerTwo#0");
            Play.Do("wait 2");
            Assert.Equal("35", Cell("playerTwo#0"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void StatisticsPanel_ShowsCounts_PausesAndCloseResumes()
        {
            // Seed 1, two players; the board's counters are set directly instead of being played.
            Play.NewScene(1);
            StartLocal(2);
            BoardManager board = BoardManager.Instance;
            // Two SetCracking calls show as "2 x 200" and 400 on the panel, one count and 200
            // points per call.
            board.SetCracking("playerTwo", true);
            board.SetCracking("playerTwo", true);
            // Four pawns counted in the centre put playerOne on the panel's winner list.
            for (int i = 0; i < 4; i++)
            {
                board.IncrementPawnInCenter("playerOne");
            }
            Play.Do("click gamePlayPanel OnGameStatusButtonClick");
            Play.Do("wait 0.5");
            string screen = Play.Do("show");
            Assert.Contains("crackingPlayerName1=\"playerTwo\"", screen);
            Assert.Contains("crackingNoOfTimes1=\"2 x 200\"", screen);
            Assert.Contains("crackingPoints1=\"400\"", screen);
            Assert.Contains("pawnInCenterNoOfPawn0=\"4\"", screen);
            Assert.Contains("winnerPlayerNames0=\"playerOne\"", screen);
            // Time still runs 0.5 s after the panel is opened. Two seconds later timeScale is 0,
            // and closing the panel sets it back to 1.
            Assert.Equal(1f, Time.timeScale);
            Play.Do("wait 2");
            Assert.Equal(0f, Time.timeScale);
            Play.Do("click statusPanel OnCloseButtonClick");
            Assert.Equal(1f, Time.timeScale);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ThrowScores_ExtraThrows_ThirdFourInARowSendsPawnsHome()
        {
            Play.NewScene(1);
            StartLocal(2);
            // Three faces of 1 score 3 with no extra throw (TernTimes 0). playerOne#0 goes to
            // index 3, cell 45, and the turn passes to playerTwo.
            Throw("1110");
            Assert.Equal(3, RoundManager.Instance.Points);
            Assert.Equal(0, RoundManager.Instance.TernTimes);
            Assert.Equal(1, Marks("45"));
            Play.Do("touch playerOne#0");
            Play.Do("wait 2");
            Assert.Equal("playerTwo", RoundManager.Instance.GetCurrentPlayerTag);

            // No face of 1 scores 8 and counts one extra throw. Player two's index 8 is cell 31,
            // and it is still player two's turn after the move.
            Throw("0000");
            Assert.Equal(8, RoundManager.Instance.Points);
            Assert.Equal(1, RoundManager.Instance.TernTimes);
            Play.Do("touch playerTwo#0");
            Play.Do("wait 5");
            Assert.Contains("playerName=\"playerTwo\"", Play.Do("show"));
            // Pawn #1 moves by two 4s, to index 4 (cell 13) and then index 8 (cell 31), joining
            // #0. TernTimes reads 1 both after the 8 and after the first 4.
            Throw("1111");
            Assert.Equal(4, RoundManager.Instance.Points);
            Assert.Equal(1, RoundManager.Instance.TernTimes);
            Play.Do("touch playerTwo#1");
            Play.Do("wait 3");
            Throw("1111");
            Play.Do("touch playerTwo#1");
            Play.Do("wait 3");
            Assert.Equal("31", Cell("playerTwo#0"));
            Assert.Equal("31", Cell("playerTwo#1"));

            // The third 4 in a row (the 8 before them does not count): home, then marks for the 4 again.
            Throw("1111");
            // On the third 4, both player-two pawns are back on 35 while player one's pawn on 45
            // stays put. The new mark on 13 is index 4 counted from the start again.
            Play.Do("wait 3");
            Assert.Equal("35", Cell("playerTwo#0"));
            Assert.Equal("35", Cell("playerTwo#1"));
            Assert.Equal("45", Cell("playerOne#0"));
            Assert.Equal(1, RoundManager.Instance.TernTimes);
            Assert.Equal(1, Marks("13"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void Paths_StartOnTheirCells_PlayerOnesRingInnerPathCentreTurnedAQuarterEach()
        {
            Play.NewScene(1);
            StartLocal(4);
            BoardManager b = BoardManager.Instance;
            int[][] paths = { b.GetPlayerOneWalkThrough, b.GetPlayerTwoWalkThrough, b.GetPlayerThreeWalkThrough, b.GetPlayerFourWalkThrough };
            // The path holds 24 cells: 16 ring cells from 53 round to 52, seven inner cells from
            // 42 to 44, and the centre 33 last.
            Assert.Equal(new[] { 53, 54, 55, 45, 35, 25, 15, 14, 13, 12, 11, 21, 31, 41, 51, 52, 42, 32, 22, 23, 24, 34, 44, 33 }, paths[0]);
            string[] players = { "playerOne", "playerTwo", "playerThree", "playerFour" };
            string[] starts = { "53", "35", "13", "31" };
            for (int k = 0; k < 4; k++)
            {
                Assert.Equal(starts[k], Cell(players[k] + "#0"));
                // Both the first and the last of each player's four pawns are checked on that
                // player's start.
                Assert.Equal(starts[k], Cell(players[k] + "#3"));
                // A pawn on its start cell is turned to the centre, below it.
                Assert.True(Pawn(players[k] + "#0").transform.eulerAngles.x > 5f);
                if (k > 0)
                {
                    // A quarter turn takes row r, column c to row 6 - c, column r.
                    Assert.Equal(paths[k - 1].Select(rc => (6 - rc % 10) * 10 + rc / 10), paths[k]);
                }
            }
        }

        [Fact]
        public void Marks_WithoutCaptureWrapOnRing_WithCaptureEnterInnerPath()
        {
            Play.NewScene(1);
            StartLocal(2);
            BoardManager b = BoardManager.Instance;
            // On player one's path, index 14 is cell 51 and index 23 is the centre 33.
            Place("playerOne#0", 14);
            Place("playerOne#1", 23);
            // With 3 points and no capture, 14 + 3 wraps past the 16 ring cells to index 1, cell
            // 54. The two pawns still at the start share one mark on index 3, cell 45. The pawn in
            // the centre gets none, so there are two marks in all.
            b.CallHighLightBoardRPC("playerOne", 3);
            Assert.Equal(1, Marks("54"));
            Assert.Equal(1, Marks("45"));
            Assert.Equal(2, GameObject.FindGameObjectsWithTag("targetIndicator").Length);
            // The indicators are checked as gone after one engine step of 0.02 s.
            b.ResetBoard();
            Engine.Step(0.02f);
            Assert.Empty(GameObject.FindGameObjectsWithTag("targetIndicator"));

            // After a capture: on into the inner path, and past the centre back to its start.
            b.SetCracking("playerOne", true);
            // Index 22 is cell 44, one cell before the centre.
            Place("playerOne#2", 22);
            // After the capture, 14 + 3 goes on to index 17, cell 32, on the inner path. The
            // starts still mark 45, and a third mark stands on 22.
            Throw("1110");
            Assert.Equal(1, Marks("32"));
            Assert.Equal(1, Marks("22"));
            Assert.Equal(1, Marks("45"));
            Assert.Equal(3, GameObject.FindGameObjectsWithTag("targetIndicator").Length);
            Play.Do("touch playerOne#0");
            Play.Do("wait 2");
            Assert.Equal("32", Cell("playerOne#0"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void Capture_OffSafeCellSendsRivalHome_GivesAnotherThrow()
        {
            Play.NewScene(1);
            StartLocal(2);
            // playerOne#0 goes to index 4, cell 35, which is player two's start. All four
            // player-two pawns stay there and no capture is recorded.
            Throw("1111");
            Play.Do("touch playerOne#0");
            Play.Do("wait 3");
            Assert.Equal("35", Cell("playerOne#0"));
            Assert.Equal(4, Enumerable.Range(0, 4).Count(i => Cell("playerTwo#" + i) == "35"));
            Assert.False(BoardManager.Instance.GetCracking("playerOne"));

            // Index 14 of player two's path is cell 55 (51 turned a quarter). A throw of 1100
            // scores 2, which takes playerOne#1 from its start onto that cell.
            Place("playerTwo#0", 14);
            Throw("1100");
            Play.Do("touch playerOne#1");
            Play.Do("wait 1.2");
            // The revenge pop-up is read 1.2 s after the touch, before the longer wait.
            Assert.Contains("textPopUpGameObject [revenge]", Play.Do("show"));
            Play.Do("wait 6");
            string screen = Play.Do("show");
            // The captured pawn is back on 35, the cracking flag is set, and player one keeps the
            // turn with the crown on 53.
            Assert.Contains("playerOne#1 55,", screen);
            Assert.Contains("playerTwo#0 35,", screen);
            Assert.Contains("playerName=\"playerOne\"", screen);
            Assert.Contains("crown 53", screen);
            Assert.True(BoardManager.Instance.GetCracking("playerOne"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void Turns_PassOverDepartedAndFinishedPlayers()
        {
            Play.NewScene(1);
            StartLocal(4);
            // Seat two is marked as leaving and taken off the board, and player three's four pawns
            // are counted in the centre. Player one's move then hands the turn to player four,
            // whose start is 31.
            RoundManager.Instance.CallSetPlayerLeaveGameRPC("playerTwo");
            BoardManager.Instance.CallRemovePlayerFromBoardRPC("playerTwo");
            for (int i = 0; i < 4; i++)
            {
                BoardManager.Instance.IncrementPawnInCenter("playerThree");
            }
            Throw("1000");
            Play.Do("touch playerOne#0");
            Play.Do("wait 2");
            string screen = Play.Do("show");
            Assert.DoesNotContain("playerTwo#", screen);
            Assert.Contains("crown 31", screen);
            Assert.Contains("playerName=\"playerFour\"", screen);
            Assert.Empty(Engine.Errors);

            // Two departed players in a row are both passed over.
            Play.NewScene(1);
            // In this second scene seats two and three are only marked as leaving, not removed
            // from the board.
            StartLocal(4);
            RoundManager.Instance.CallSetPlayerLeaveGameRPC("playerTwo");
            RoundManager.Instance.CallSetPlayerLeaveGameRPC("playerThree");
            Throw("1000");
            Play.Do("touch playerOne#0");
            Play.Do("wait 2");
            Assert.Contains("crown 31", Play.Do("show"));
        }

        [Fact]
        public void GameOver_NamesWinner_RestartSendsEveryPawnHome()
        {
            Play.NewScene(1);
            StartLocal(2);
            BoardManager b = BoardManager.Instance;
            // Three pawns stand on index 23, the centre 33, and are counted there. The fourth
            // stands on index 22 (44), so a throw of 1 takes it in.
            b.SetCracking("playerOne", true);
            for (int i = 0; i < 3; i++)
            {
                Place("playerOne#" + i, 23);
                b.IncrementPawnInCenter("playerOne");
            }
            Place("playerOne#3", 22);
            Throw("1000");
            Play.Do("touch playerOne#3");
            Play.Do("wait 3");
            Assert.Equal("33", Cell("playerOne#3"));
            // The game-over text is read after player two's next throw and move.
            Throw("1000");
            Play.Do("touch playerTwo#0");
            Play.Do("wait 1");
            Assert.Contains("infoText=\"playerOne Win the game please press restart...\"", Play.Do("show"));

            // After the restart, all eight pawns are on their starts, player one has the turn, and
            // the winner list and centre count are empty.
            Play.Do("click gameOverPanel OnRestartButtonClik");
            Play.Do("wait 9");
            string screen = Play.Do("show");
            Assert.Contains("pawns playerOne#0 53, playerOne#1 53, playerOne#2 53, playerOne#3 53, playerTwo#0 35, playerTwo#1 35, playerTwo#2 35, playerTwo#3 35", screen);
            Assert.DoesNotContain("gameOverPanel", screen);
            Assert.Contains("playerName=\"playerOne\"", screen);
            Assert.Contains("crown 53", screen);
            Assert.Empty(b.GetWinnerPlayerList());
            Assert.Equal(0, b.GetNoOfPawnInCenter("playerOne"));
            Assert.Empty(Engine.Errors);
        }
    }
}
