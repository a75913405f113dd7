// Ads, store, usage counters and more apps, through the scene as the host builds it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using MoreAppsServer;
using Parse;
using Soomla.AssetsExample;
using Soomla.Store;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ServicesTests
    {
        /// <summary>What the stand-ins print while the action runs.</summary>
        static string Output(Action action)
        {
            // Keeps the current writer so the finally block can put it back even when the action
            // throws. Otherwise every later test would keep printing into this test's buffer.
            TextWriter old = Console.Out;
            StringWriter writer = new StringWriter();
            Console.SetOut(writer);
            try
            {
                // Anything the action or the code it calls writes to Console lands in writer until
                // the finally block runs.
                action();
            }
            finally
            {
                Console.SetOut(old);
            }
            // The buffer is read only after Console is restored. If the action throws, the
            // exception propagates and no text is returned.
            return writer.ToString();
        }

        /// <summary>Lets simulated time pass until a thread-pool result has landed.</summary>
        static void WaitFor(Func<bool> done)
        {
            // Gives up after at most 250 rounds of 20 ms real sleep plus 0.1 s of simulated time,
            // about 5 s of wall time and 25 s of game time. The real sleep gives thread-pool work
            // time to finish, and the wait command advances the frame-driven scene.
            for (int i = 0; i < 250 && !done(); i++)
            {
                Thread.Sleep(20);
                Play.Do("wait 0.1");
            }
            // Checks once more after the loop, so a timeout fails the test instead of passing
            // silently.
            Assert.True(done());
        }

        /// <summary>
        /// One call counts as one fresh opening of the spin panel. It returns what was printed
        /// during that opening, which the ad test searches for interstitial and banner lines.
        /// </summary>
        static string OpenSpinPanel()
        {
            return Output(() =>
            {
                // Switching the panel off first makes the later switch to true an opening even if
                // the panel was already showing.
                UiManager.Instance.IsEnableSpinPanel = false;
                Play.Do("wait 0.2");
                UiManager.Instance.IsEnableSpinPanel = true;
                Play.Do("wait 1.2");
            });
        }

        [Fact]
        public void AdsShowAtTheRatioAndNotOnceTurnedOff()
        {
            Play.NewScene(7);
            GoogleAdsManager ads = GoogleAdsManager.Instance;
            Play.Do("click startUpPanel OnSinglePlayerButtonClick");
            Play.Do("wait 1");
            Play.Do("click selectCPUPlayerPanel OnPlayButtonClick");
            Play.Do("wait 1.2");
            // This is the number of openings until the counter reaches the ratio. For example,
            // with AdDisplayRatio 3 and AdCounter 1 it gives 3 - 1 + 1 = 3, so only the third
            // opening should show the interstitial.
            int openings = ads.AdDisplayRatio - ads.AdCounter + 1;
            for (int i = 1; i <= openings; i++)
            {
                string shown = OpenSpinPanel();
                // Openings before the last one must print no interstitial, and the last one must
                // print exactly that line.
                Assert.Equal(i == openings, shown.Contains("[chartboost] interstitial shown"));
                if (i == openings)
                {
                    // In the opening that shows the interstitial, the next one is cached after the
                    // show, and a banner is also printed.
                    Assert.True(shown.IndexOf("[chartboost] interstitial cached") > shown.IndexOf("[chartboost] interstitial shown"));
                    Assert.Contains("[ads] banner", shown);
                }
            }
            // After the interstitial is shown, the counter is back at 1.
            Assert.Equal(1, ads.AdCounter);
            string google = Output(() => ads.ShowInterstitial());
            // A direct Google interstitial call must load a blank ad again after printing the
            // show, so the next request has one ready.
            Assert.True(google.LastIndexOf("blank ad loaded") > google.IndexOf("interstitial YOUR_INTERSTITIAL_AD_UNIT_ID: shown"));
            Assert.Contains("rewarded video shown", Output(() => Play.Do("click gamePlayPanel OnGameStatusButtonClick")));
            Play.Do("click statusPanel OnCloseButtonClick");
            Play.Do("wait 1.2");

            // With advertising off, the same run of openings and direct calls must print nothing
            // containing "shown" and must leave the counter untouched at 1.
            ads.IsEnableAdvertisement = false;
            string off = Output(() =>
            {
                for (int i = ads.AdDisplayRatio - ads.AdCounter + 1; i > 0; i--)
                {
                    OpenSpinPanel();
                }
                ads.ShowBannerView();
                ads.ShowInterstitial();
                Play.Do("click gamePlayPanel OnGameStatusButtonClick");
                Play.Do("wait 0.5");
            });
            Assert.Equal(1, ads.AdCounter);
            Assert.DoesNotContain("shown", off);
            Assert.Empty(Engine.Errors);
        }

        static IstoShopManager Shop
        {
            get { return IstoShopManager.Instance; }
        }

        /// <summary>Cowrie 1 and 2, table 1 and 2, the hand, no ads: '1' where unlocked.</summary>
        static string Unlocked()
        {
            // The flags follow the order of Goods, so buying Goods[i] should turn position i to
            // '1'. The last flag is negated so that '1' means ads are removed.
            bool[] state = { Shop.IsUnlockedCowrie(1), Shop.IsUnlockedCowrie(2), Shop.IsUnlockedTable(1), Shop.IsUnlockedTable(2),
                Shop.IsHandAnimation, !GoogleAdsManager.Instance.IsEnableAdvertisement };
            return string.Concat(state.Select(b => b ? '1' : '0'));
        }

        static readonly VirtualGood[] Goods = { MyIAPAssets.COWRIE_GOLDEN_PACK, MyIAPAssets.COWRIE_GREEN_PACK,
            MyIAPAssets.TABLE_YELLOW_PACK, MyIAPAssets.TABLE_GREEN_PACK, MyIAPAssets.SPIN_HAND_PACK, MyIAPAssets.NO_ADS_PACK };

        [Fact]
        public void BuyIsRefusedAndPurchasesUnlockTheirItems()
        {
            Play.NewScene(8);
            Play.Do("click startUpPanel OnShopButtonClick");
            Play.Do("wait 1");
            // Each shop buy button, pressed before anything is owned, must leave the progress
            // panel closed and unlock nothing.
            foreach (string buy in new[] { "OnCowriBuyButtonClick 1", "OnTableBuyButtonClick 2", "OnHandAnimationBuyButtonClick", "OnNoAdsButtonClick" })
            {
                Play.Do("click shopPanel " + buy);
                Play.Do("wait 0.1");
                Assert.False(UiManager.Instance.IsEnableProgressPanel);
            }
            Assert.Equal("000000", Unlocked());
            Assert.Equal("Buy", ShopPanelScript.Instance.cowrieButtonsText[1].text);

            InAppPurchaseManager store = GameObject.FindGameObjectWithTag("IAP").GetComponent<InAppPurchaseManager>();
            for (int i = 0; i < Goods.Length; i++)
            {
                // Calls the purchase callback directly with an empty second argument. Each
                // purchase adds one more '1' from the left; after the third good, for example, the
                // state is "111000".
                store.OnItemPurchased(Goods[i], string.Empty);
                Assert.Equal(new string('1', i + 1).PadRight(6, '0'), Unlocked());
            }
            Assert.Equal("Use", ShopPanelScript.Instance.tableButtonText[2].text);
            // A second click on an owned item selects it. The button text moves from "Use" to
            // "Selected" and the item's material is applied to the board or the cowries.
            Play.Do("click shopPanel OnTableBuyButtonClick 2");
            Play.Do("click shopPanel OnCowriBuyButtonClick 1");
            Assert.Equal("Selected", ShopPanelScript.Instance.tableButtonText[2].text);
            Assert.Equal("Selected", ShopPanelScript.Instance.cowrieButtonsText[1].text);
            Assert.Equal("tableGreen", Shop.board.GetComponent<Renderer>().sharedMaterial.name);
            Assert.Equal("cowrieGolden", Shop.GetCurrentCowrieMaterial.name);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TypedCommandsReachNoPurchase()
        {
            Play.NewScene(8);
            Play.Do("click startUpPanel OnShopButtonClick");
            Play.Do("wait 1");
            // Each typed command targets a setter or a store callback directly. The host must
            // refuse every one with a reply starting "no ", and no item, flag or index may change
            // as a result.
            foreach (string command in new[] { "istoShopManager SetUnlockedCowrie 1", "istoShopManager set_CurrentTableIndex 2",
                "istoShopManager IsHandAnimation true", "googleAdsManager IsEnableAdvertisement false", "cowrieManager IsSpinCowrie true",
                "inAppPurchaseManager(Clone) onRestoreTransactionsFinished true", "inAppPurchaseManager(Clone) OnSoomlaStoreInitialized", "uiManager IsEnableStatusPanel true" })
            {
                Assert.StartsWith("no ", Play.Do("click " + command));
            }
            Assert.Equal("000000", Unlocked());
            Assert.False(CowrieManager.Instance.IsSpinCowrie);
            Assert.Equal("Buy", ShopPanelScript.Instance.cowrieButtonsText[1].text);
            Assert.Equal(0, Shop.CurrentTableIndex);
        }

        [Fact]
        public void HandSpinModeIsBehindThePurchase()
        {
            Play.NewScene(5);
            Play.Do("click startUpPanel OnSettingsButtonClick");
            Play.Do("wait 1.5");
            // Before the hand pack is owned, the spin toggle cannot be set, and the host answers
            // with a "no active" reply.
            Assert.StartsWith("no active", Play.Do("set spinCowrie on"));
            Play.Do("click startUpPanel OnSettingsButtonClick");
            Play.Do("wait 1.5");
            GameObject.FindGameObjectWithTag("IAP").GetComponent<InAppPurchaseManager>().OnItemPurchased(MyIAPAssets.SPIN_HAND_PACK, string.Empty);
            Play.Do("click startUpPanel OnSettingsButtonClick");
            Play.Do("wait 1.5");
            // An empty reply means the toggle was set once the pack had been bought.
            Assert.Equal(string.Empty, Play.Do("set spinCowrie on"));
            Play.Do("click startUpPanel OnMultiplayerButtonClick");
            Play.Do("click selectPlayerPanel OnPlayButtonClick");
            Play.Do("wait 1");
            Play.Do("click spinPanel OnSpinButtonClick");
            Play.Do("wait 0.5");
            GameObject hand = SpinHandManager.Instance.hand;
            Assert.True(hand.activeSelf);
            // The hand plays the trigger for the first player, then hides itself within the next
            // second.
            Assert.Equal("playerOne", hand.GetComponent<Animator>().triggers.Last());
            Play.Do("wait 1");
            Assert.False(hand.activeSelf);
            GameObject[] cowries = GameObject.FindGameObjectsWithTag("cowrie");
            Assert.Equal(4, cowries.Length);
            // Every cowrie must have its spin script enabled and its throw script disabled,
            // showing that the hand mode replaced the throw.
            Assert.All(cowries, c => Assert.True(c.GetComponent<CowrieSpinScript>().enabled && !c.GetComponent<CowrieThrowScript>().enabled));
            Play.Do("wait 5");
            // After five more seconds the round has been scored, and the status text includes
            // Points.
            Assert.Contains("Points", Play.Do("show"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void RestoreUnlocksOwnedGoods()
        {
            Play.NewScene(8);
            foreach (VirtualGood good in Goods)
            {
                // Owned goods are put straight into the inventory. Only the restore click then
                // unlocks all six, without leaving the progress panel open.
                StoreInventory.GiveItem(good.ItemId);
            }
            Play.Do("click startUpPanel OnSettingsButtonClick");
            Play.Do("wait 1.2");
            Play.Do("click settingPanelAtStartUp OnRestorePurchaseButtonClick");
            Assert.Equal("111111", Unlocked());
            Assert.False(UiManager.Instance.IsEnableProgressPanel);
            Assert.Empty(Engine.Errors);
        }

        static List<ParseObject> TodaysRows()
        {
            // Matches rows on today's local date formatted as yyyy-MM-dd and blocks on Result
            // until the query completes.
            return ParseObject.GetQuery("IstoPageCounter").WhereEqualTo("Date", string.Format("{0:yyyy-MM-dd}", DateTime.Now))
                .FindAsync().Result.ToList();
        }

        static long Count(ParseObject row, string column)
        {
            // Convert accepts whichever numeric type the row holds for a counter column.
            return Convert.ToInt64(row[column]);
        }

        [Fact]
        public void CountersKeepOneRowADay()
        {
            // A new process starts without the manager's row of an earlier test's scene; that scene's
            // query may still wait on the thread pool, so it is let land first.
            SpinWait.SpinUntil(() => ThreadPool.PendingWorkItemCount == 0, 5000);
            Thread.Sleep(50);
            // The field is private and static, so reflection is needed to clear it before the new
            // scene loads.
            typeof(ParseDataManager).GetField("parseObject", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            Play.NewScene(9);
            WaitFor(() => TodaysRows().Count == 1);
            // The column names are the values of ISTO_TABLE's public fields. On the day's fresh
            // row, GameOpen must be 1 and every other column 0.
            string[] columns = typeof(ParseDataManager.ISTO_TABLE).GetFields().Select(f => (string)f.GetValue(null)).ToArray();
            Assert.All(columns, c => Assert.Equal(c == "GameOpen" ? 1 : 0, Count(TodaysRows()[0], c)));

            // Each panel is opened and closed once, with 1.2 s allowed for transitions, so its
            // counter should rise by one.
            foreach (string command in new[] { "click startUpPanel OnShopButtonClick", "click shopPanel OnBackButtonClick",
                "click startUpPanel OnHowToPlayButtonClick", "click howToPlayPanel OnBackButtonClick", "click gamePlayPanel OnGameStatusButtonClick" })
            {
                Play.Do(command);
                Play.Do("wait 1.2");
            }
            // Single also asserts that the visits added no second row for the day.
            ParseObject row = TodaysRows().Single();
            Assert.Equal(new long[] { 1, 1, 1, 1 }, new[] { "GameOpen", "ShopPanel", "HowToPlayPanel", "GameStatusPanel" }.Select(c => Count(row, c)));

            // Reloading the scene is another game open on the same row: GameOpen goes from 1 to 2
            // while ShopPanel stays at 1.
            Engine.LoadScene();
            WaitFor(() => Count(TodaysRows().Single(), "GameOpen") == 2);
            Assert.Equal(1, Count(TodaysRows().Single(), "ShopPanel"));
        }

        [Fact]
        public void QuickStartAndQuitLeavesTheDaysRow()
        {
            using (NetworkTests.Peer host = new NetworkTests.Peer(1))
            {
                // Quit must report success, and the parse.json saved in that peer's data folder
                // must already record one game open.
                Assert.True(host.Quit());
                Assert.Contains("\"GameOpen\": 1,", File.ReadAllText(Path.Combine(host.dir, "parse.json")));
            }
        }

        [Fact]
        public void MoreAppsListsTheServicesAppsAndOpensTheirAddress()
        {
            // The server is started with 0 and the port is read back from server.Port. The
            // environment variable passes that port to the scene's app loader.
            AppsServer server = AppsServer.Start(0);
            Environment.SetEnvironmentVariable("MOREAPPS_PORT", server.Port.ToString());
            try
            {
                Play.NewScene(10);
                // Waits until the app names from the server have arrived before the panel is
                // opened.
                WaitFor(() => LoadMoreApps.GetLoadMoreAppInstance.GetAppNames.Count > 0);
                Play.Do("click startUpPanel OnMoreAppsButtonClick");
                Play.Do("wait 0.2");
                LoadMoreAppsUiManager panel = UiManager.Instance.moreAppsPanel.GetComponent<LoadMoreAppsUiManager>();
                // Grid children must carry the app names in the reply's order.
                Assert.Equal(new[] { "Pebbles", "Lanterns", "Rivers" }, panel.appListGrid.transform.Cast<Transform>().Select(t => t.name));
                // Clicking an item must print an open-url line with that app's address.
                Assert.Contains("[open url] http://example.com/app2" + Environment.NewLine, Output(() => Play.Do("click Lanterns OnItemClick")));
                Assert.Empty(Engine.Errors);
            }
            finally
            {
                server.Stop();
                // Clearing the variable keeps later scenes from reaching a stopped server.
                Environment.SetEnvironmentVariable("MOREAPPS_PORT", null);
            }

            // What the game does with a reply: no apps from an empty or broken one, backslashes dropped from an address.
            Assert.Equal(0, new JSONObject(string.Empty).Count);
            // A reply that is not JSON yields no fields, so no apps are listed.
            Assert.Equal(0, new JSONObject("<html>").Count);
            // The address arrives with escaped slashes. Trimming the quotes and removing every
            // backslash from the string form leaves the plain address.
            JSONObject app = new JSONObject("{\"Data\":[{\"AppName\":\"A\",\"AppURL\":\"http:\\\\/\\\\/a.test\\\\/1\"}]}").GetField("Data").list[0];
            Assert.Equal("http://a.test/1", app.GetField("AppURL").ToString().Trim('"').Replace("\\", string.Empty));
        }
    }
}
