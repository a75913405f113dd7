// The start-up menu, how to play and about, the log and its pop-ups, and the in-game buttons,
// through the scene as the host builds it.
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Panels and Do read the scene only through Play.Do. Do also requires every command to print
    /// nothing.
    /// </summary>
    public class MenuTests
    {
        /// <summary>The panels `show` lists as up.</summary>
        static string[] Panels()
        {
            // Multiline lets ^ match each line start, so each line beginning "panel " gives one
            // name, in the order show prints them.
            return Regex.Matches(Play.Do("show"), "^panel (\\S+)", RegexOptions.Multiline).Select(m => m.Groups[1].Value).ToArray();
        }

        static void Do(params string[] commands)
        {
            foreach (string c in commands)
            {
                // Any output printed by a command fails the test here.
                Assert.Equal(string.Empty, Play.Do(c));
            }
        }

        static void StartLocalGame(int seed)
        {
            // The seed fixes the throws: seed 1 scores 1 and seed 17 scores 4, as the theory below
            // checks.
            Play.NewScene(seed);
            Do("click startUpPanel OnMultiplayerButtonClick", "wait 1.5", "click selectPlayerPanel OnPlayButtonClick", "wait 1.5");
        }

        [Fact]
        public void StartUpPanelAloneIsUpAndEachButtonOpensItsPanel()
        {
            Play.NewScene(1);
            Assert.Equal(new[] { "backgroundImage", "startUpPanel", "gamePlayPanel" }, Panels());
            string network = Network.player.ipAddress == "0.0.0.0" ? "alertPanel" : "playerNamePanel";
            foreach ((string button, string panel) in new[]
            {
                ("OnPlaywithNetworkButtonClick", network), ("OnMultiplayerButtonClick", "selectPlayerPanel"),
                ("OnSinglePlayerButtonClick", "selectCPUPlayerPanel"), ("OnSettingsButtonClick", "settingPanelAtStartUp"),
                ("OnMoreAppsButtonClick", "moreAppsPanel"), ("OnHowToPlayButtonClick", "howToPlayPanel"),
                ("OnAboutButtonClick", "aboutUsPanel"), ("OnShopButtonClick", "shopPanel")
            })
            {
                // Each button gets a new scene, so each starts from the menu alone.
                Play.NewScene(1);
                Do("click startUpPanel " + button, "wait 1.5");
                string[] up = Panels();
                Assert.Contains(panel, up);
                // Settings opens over the menu; every other button leaves it.
                Assert.Equal(button == "OnSettingsButtonClick", up.Contains("startUpPanel"));
            }
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void HowToPlayAndAboutGoBackWhereTheyWereOpened()
        {
            Play.NewScene(1);
            // Back from how to play leaves the same three panels as a new scene.
            Do("click startUpPanel OnHowToPlayButtonClick", "wait 1.5", "click howToPlayPanel OnBackButtonClick", "wait 1.5");
            Assert.Equal(new[] { "backgroundImage", "startUpPanel", "gamePlayPanel" }, Panels());

            // The about panel's back button is wired in the scene to the UiManager's switches.
            Do("click startUpPanel OnAboutButtonClick", "wait 1.5");
            Assert.Contains("aboutUsPanel", Panels());
            Do("click aboutUsPanel OnBackButtonClick", "wait 1.5");
            Assert.Equal(new[] { "backgroundImage", "startUpPanel", "gamePlayPanel" }, Panels());
            // Back within the menu's 1 s closing: the reopened menu stays up.
            Do("click startUpPanel OnAboutButtonClick", "wait 0.3", "click aboutUsPanel OnBackButtonClick", "wait 1.5");
            Assert.Equal(new[] { "backgroundImage", "startUpPanel", "gamePlayPanel" }, Panels());

            // From the game: the help button opens it, the game pauses, and back returns to the game.
            StartLocalGame(1);
            Do("click gamePlayPanel OnHelpButtonClick", "wait 1.5");
            Assert.Contains("howToPlayPanel", Panels());
            // Time is paused while how to play is open over the game. Back restores timeScale 1
            // with the game and spin panels up.
            Assert.Equal(0f, Time.timeScale);
            Do("click howToPlayPanel OnBackButtonClick", "wait 1.5");
            Assert.Equal(new[] { "gamePlayPanel", "spinPanel" }, Panels());
            Assert.Equal(1f, Time.timeScale);
            Assert.Empty(Engine.Errors);
        }

        [Theory]
        [InlineData(1, "Get [ 1 ] Points", "pointTextImage [one]")]
        [InlineData(17, "Get [ 4 ] Points | Get Again Tern..", "textPopUpGameObject [great]")]
        public void ThrowIsLoggedAndItsPopUpShowsThenHides(int seed, string log, string popUp)
        {
            StartLocalGame(seed);
            // Carriage returns are removed so the "\n" after the log line matches either line
            // ending.
            Assert.Contains("log \"playerOne's Tern..\"\n", Play.Do("show").Replace("\r", ""));
            Do("click spinPanel OnSpinButtonClick");
            string screen = string.Empty;
            // The screen is read every 0.1 s, up to 50 times, until the log reports points.
            for (int i = 0; i < 50 && !screen.Contains("Points"); i++)
            {
                Do("wait 0.1");
                screen = Play.Do("show");
            }
            // Seed 1 logs one point with the "one" image. Seed 17 logs 4 and another throw with
            // the "great" pop-up.
            Assert.Contains("log \"playerOne's Tern..\" | " + log, screen);
            Assert.Contains("panel " + popUp, screen);
            Do("wait 2.5");
            // The first word of popUp is the panel's name, which must be gone from the screen 2.5
            // s later.
            Assert.DoesNotContain(popUp.Split(' ')[0], Play.Do("show"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void InGameButtonsSwitchCameraLockLogSettingsAndGoHomeOrLeave()
        {
            StartLocalGame(1);
            // The camera name is the last thing show prints; the 2D button toggles between
            // centerCamera and gameCamera0.
            Do("click gamePlayPanel On2DCameraButtonClick");
            Assert.EndsWith("camera centerCamera", Play.Do("show"));
            Do("click gamePlayPanel On2DCameraButtonClick");
            Assert.EndsWith("camera gameCamera0", Play.Do("show"));

            Do("click gamePlayPanel OnLockRotationButtonClick");
            Assert.Contains("lockRotationButton[locked]", Play.Do("show"));
            Do("click gamePlayPanel OnLockRotationButtonClick");
            Assert.Contains("lockRotationButton[rotate]", Play.Do("show"));

            // The Animator records triggers in order, so the last one tells which way the log
            // button went.
            Animator logPanel = LogPanelUiManager.Instance.GetComponent<Animator>();
            Do("click gamePlayPanel OnLogPanelButtonClick");
            Assert.Equal("show", logPanel.triggers.Last());
            Do("click gamePlayPanel OnLogPanelButtonClick");
            Assert.Equal("hide", logPanel.triggers.Last());

            Do("click gamePlayPanel OnSettingButtonClick", "wait 1.5");
            Assert.Contains("settingButton[settingOpen]", Play.Do("show"));
            Assert.Contains("settingPanel", Panels());
            Do("click gamePlayPanel OnSettingButtonClick", "wait 1.5");
            Assert.DoesNotContain("settingPanel", Panels());

            // Home in a local game reloads the scene: the menu alone, no pawns.
            Do("click gamePlayPanel OnHomeButtonClick", "wait 1");
            Assert.Equal(new[] { "backgroundImage", "startUpPanel", "gamePlayPanel" }, Panels());
            // "pawns -" means no pawn is left after the reload.
            Assert.Contains("pawns -", Play.Do("show"));

            StartLocalGame(1);
            // Leave requests the engine to quit, so QuitRequested is set.
            Do("click gamePlayPanel OnLeaveGameButtonClick");
            Assert.True(Engine.QuitRequested);
            Assert.Empty(Engine.Errors);
        }
    }
}
