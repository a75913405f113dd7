// The game's scene, built in code as the editor's scene would hold it: every manager, panel and
// prefab the scripts reference, named after the fields that hold them; art and sound are blank
// named placeholders. The build is deterministic, so network peers create their objects in the
// same order.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Build is handed to Engine.SceneBuilder by Program, so it runs when the scene loads.
    /// </summary>
    public static class Scene
    {
        /// <summary>
        /// The pawns' tags and name prefixes; this order puts the first player's pawns in pawns[0],
        /// which becomes spawn.playerOne.
        /// </summary>
        static readonly string[] Players = { "playerOne", "playerTwo", "playerThree", "playerFour" };

        /// <summary>The buttons wired straight to a switch, their panel having no script: "object member".</summary>
        public static readonly Dictionary<string, Action> Buttons = new Dictionary<string, Action>();

        /// <summary>
        /// Creates all objects first and assigns the managers' fields last. Obj and Add reuse an
        /// object or component already present under the same parent, so asking twice for the same
        /// name gives the same object.
        /// </summary>
        public static void Build()
        {
            // Prefabs: under an inactive holder they never wake; Instantiate makes active copies.
            GameObject prefabs = Obj("prefabs", null, false);
            GameObject iap = Obj("inAppPurchaseManager", prefabs, true, "IAP");
            Add<InAppPurchaseManager>(iap);
            GameObject chartBoost = Obj("chartBoost", prefabs, true, "chartboost");
            Add<ChartboostAdsManager>(chartBoost);
            GameObject parse = Obj("parseInstance", prefabs, true, "parse");
            Add<ParseDataManager>(parse);
            // Four pawns per player, named with a 1-based suffix ("playerTwo3") and tagged with
            // the player's tag; the array is indexed [player][pawn] from 0.
            GameObject[][] pawns = Players.Select(p => Enumerable.Range(1, 4).Select(i =>
            {
                GameObject pawn = Obj(p + i, prefabs, true, p);
                Add<MeshRenderer>(pawn);
                Add<BoxCollider>(pawn);
                Add<NetworkView>(pawn);
                Add<PawnScript>(pawn);
                return pawn;
            }).ToArray()).ToArray();
            // The four cowries sit in a row at x = -3, -1, 1 and 3 (for i = 1, (1 - 2.5) * 2 =
            // -3), with y 0.5 and z -25.
            GameObject[] cowries = Enumerable.Range(1, 4).Select(i =>
            {
                GameObject c = Obj("cowrie" + i, prefabs, true, "cowrie");
                c.transform.position = new Vector3((i - 2.5f) * 2f, 0.5f, -25f);
                Add<Rigidbody>(c);
                Add<CapsuleCollider>(c);
                Add<MeshRenderer>(c);
                Add<CowrieMaterialScript>(c);
                Add<CowrieSpinScript>(c);
                Add<CowrieThrowScript>(c);
                Add<NetworkView>(c);
                return c;
            }).ToArray();
            GameObject handPrefab = Obj("handPrefab", prefabs);
            Add<Animator>(handPrefab);
            Add<HandScript>(handPrefab);
            Add<NetworkView>(handPrefab);
            GameObject targetIndicator = Obj("targetIndicator", prefabs, true, "targetIndicator");
            Add<MeshRenderer>(targetIndicator);
            GameObject logItem = Obj("logItem", prefabs);
            Add<Text>(logItem);
            GameObject listItem = Obj("item", prefabs);
            // The list item's label is a child named "text", which Show prints under the item's
            // own name.
            Add<Text>(Obj("text", listItem));
            GameObject appItem = Obj("appItem", prefabs);
            Add<ScrollItemScript>(appItem);
            Add<Text>(Obj("text", appItem));
            GameObject particle = Obj("centerHouseParticle", prefabs);

            // Managers.
            UiManager ui = Add<UiManager>(Obj("uiManager"));
            GameObject netObj = Obj("istoNetworkManager");
            IstoNetworkManager net = Add<IstoNetworkManager>(netObj);
            Add<NetworkView>(netObj);
            GameObject roundObj = Obj("roundManager");
            RoundManager round = Add<RoundManager>(roundObj);
            Add<NetworkView>(roundObj);
            GameObject cowrieObj = Obj("cowrieManager");
            CowrieManager cowrie = Add<CowrieManager>(cowrieObj);
            Add<NetworkView>(cowrieObj);
            ObjectSpawnManager spawn = Add<ObjectSpawnManager>(Obj("objectSpawnManager"));
            GameObject audioObj = Obj("audioManager");
            AudioManager audio = Add<AudioManager>(audioObj);
            // Added directly rather than through Add, because Add would return the first
            // AudioSource each time instead of making three.
            audio.effectSource = audioObj.AddComponent<AudioSource>();
            audio.loopSource = audioObj.AddComponent<AudioSource>();
            audio.musicSource = audioObj.AddComponent<AudioSource>();
            audio.audioClips = new[] { "1", "2", "3", "greate", "excellent", "marvelous", "revenge", "click", "back",
                "serverConnect", "serverDisconnect", "Spin", "clientServerConnecting" }.Select(n => new AudioClip { name = n }).ToArray();
            audio.gameMusic = new AudioClip { name = "gameMusic" };
            Add<GoogleAdsManager>(Obj("googleAdsManager"));
            IstoShopManager shop = Add<IstoShopManager>(Obj("istoShopManager"));
            SpinHandManager spinHand = Add<SpinHandManager>(Obj("spinHandManager"));
            Add<ParticleManager>(Obj("particleManager")).centerHouseParticle = particle;
            LoadMoreApps moreApps = Add<LoadMoreApps>(Obj("loadMoreApps"));
            // Always the stand-in service on this machine: the code's path and query on 127.0.0.1.
            moreApps.webServiceUrl = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("MOREAPPS_PORT") ?? "8765")
                + new Uri(moreApps.webServiceUrl).PathAndQuery;
            Add<ArtificialInteligencManager>(Obj("artificialInteligencManager"));

            // The board: 25 cells named and tagged by row then column, on a grid centred on the origin.
            GameObject boardObj = Obj("board");
            Add<BoardManager>(boardObj).targetIndicator = targetIndicator;
            Add<NetworkView>(boardObj);
            for (int row = 1; row <= 5; row++)
            {
                for (int col = 1; col <= 5; col++)
                {
                    // Name and tag are both the row digit followed by the column digit, so row 2,
                    // column 4 is "24".
                    GameObject cell = Obj("" + row + col, boardObj, true, "" + row + col);
                    // x = (col - 3) * 10 and z = (3 - row) * 10: "11" is at (-20, 0, 20), "33" at
                    // the origin and "55" at (20, 0, -20).
                    cell.transform.position = new Vector3((col - 3) * 10f, 0f, (3 - row) * 10f);
                    Add<BoxCollider>(cell);
                }
            }
            GameObject table = Obj("table");
            Add<MeshRenderer>(table);
            GameObject crown = Obj("crown", boardObj);
            Add<MeshRenderer>(crown);
            // Four player cameras, with only gameCamera0 active, and a centre camera that starts
            // inactive; all are tagged MainCamera.
            GameObject[] cameras = Enumerable.Range(0, 4).Select(i => Camera("gameCamera" + i, i == 0)).ToArray();
            GameObject centerCamera = Camera("centerCamera", false);
            // The hand starts inactive at the root, apart from the prefab copy under the holder.
            GameObject hand = Obj("hand", null, false);
            Add<Animator>(hand);
            Add<HandScript>(hand);

            // The canvas: background, panels and pop-ups.
            GameObject canvas = Obj("canvas");
            GameObject background = Obj("backgroundImage", canvas);
            Add<Image>(background);
            // The start-up panel is created active; every other Panel call here except logPanel
            // starts inactive.
            GameObject startUp = Panel(canvas, "startUpPanel", true);
            Add<StartUpUiManager>(startUp).backgroundImage = background;

            GameObject gamePlay = Obj("gamePlayPanel", canvas);
            GamePlayUiManager gamePlayUi = Add<GamePlayUiManager>(gamePlay);
            // Icons and name images start inactive, each name Text a child of its image.
            GameObject[] playerIcons = Enumerable.Range(0, 4).Select(i => Img(gamePlay, "playerIcon" + i, false)).ToArray();
            GameObject[] playerImages = Enumerable.Range(0, 4).Select(i => Img(gamePlay, "playerImages" + i, false)).ToArray();
            Text[] playerNames = Enumerable.Range(0, 4).Select(i => Ui<Text>(playerImages[i], "playerNamesText" + i)).ToArray();

            GameObject logPanel = Panel(canvas, "logPanel", true);
            LogPanelUiManager log = Add<LogPanelUiManager>(logPanel);
            Add<NetworkView>(logPanel);
            log.logItem = logItem;
            log.logGrid = Ui<GridLayoutGroup>(logPanel, "logGrid");
            log.logTitleText = Ui<Text>(logPanel, "logTitleText");

            GameObject spinPanel = Panel(canvas, "spinPanel");
            SpinPanelUiManager spinUi = Add<SpinPanelUiManager>(spinPanel);
            spinUi.spinText = Ui<Text>(spinPanel, "spinText");
            spinUi.playerName = Ui<Text>(spinPanel, "playerName");
            spinUi.pointText = Ui<Text>(spinPanel, "pointText");
            spinUi.playerImage = Ui<Image>(spinPanel, "playerImage");
            spinUi.spinButton = Img(spinPanel, "spinButton");

            GameObject selectPlayer = Panel(canvas, "selectPlayerPanel");
            // The player-count drop-down starts at "2".
            Add<SelectPlayerPanelUIManager>(selectPlayer).selectdItemText = Combo(selectPlayer, "selectdItemText", "2");
            GameObject selectCpu = Panel(canvas, "selectCPUPlayerPanel");
            Add<SelectCPUPlayerUIManager>(selectCpu).selectedText = Combo(selectCpu, "selectedText", "1");
            GameObject playerName = Panel(canvas, "playerNamePanel");
            Add<PlayerNamePanelUiManger>(playerName).playerNameInputField = Ui<InputField>(playerName, "playerNameInputField");
            GameObject serverSelection = Panel(canvas, "serverSelectionPanel");
            Add<ServerSelectionPanelUiManager>(serverSelection);
            GameObject createServer = Panel(canvas, "createServerPanel");
            Add<CreateServerPanelUiManager>(createServer);
            GameObject joinServer = Panel(canvas, "joinServerPanel");
            JoinServerPanelScript join = Add<JoinServerPanelScript>(joinServer);
            join.serverListGrid = Ui<GridLayoutGroup>(joinServer, "serverListGrid");
            // Four server entries inside the grid, only the first active, each with a "text"
            // label.
            join.serverListItem = Enumerable.Range(0, 4).Select(i =>
            {
                GameObject item = Img(join.serverListGrid.gameObject, "serverListItem" + i, i == 0);
                Ui<Text>(item, "text");
                return item;
            }).ToArray();
            // Both player list panels use the same list item prefab.
            GameObject playerList = PlayerList(canvas, "playerListPanel", listItem);
            GameObject joinPlayerList = PlayerList(canvas, "joinplayerListPanel", listItem);

            GameObject status = Panel(canvas, "statusPanel");
            StatusPanelUIManager statusUi = Add<StatusPanelUIManager>(status);
            // Each Texts call gives four Text children with suffixes 0 to 3, e.g. crackingPoints0
            // to crackingPoints3.
            statusUi.crackingPlayerName = Texts(status, "crackingPlayerName");
            statusUi.crackingNoOfTimes = Texts(status, "crackingNoOfTimes");
            statusUi.crackingPoints = Texts(status, "crackingPoints");
            statusUi.pawnInCenterPlayerName = Texts(status, "pawnInCenterPlayerName");
            statusUi.pawnInCenterNoOfPawn = Texts(status, "pawnInCenterNoOfPawn");
            statusUi.winnerPlayerNames = Texts(status, "winnerPlayerNames");

            GameObject gameOver = Panel(canvas, "gameOverPanel");
            GameOverPanelUiManger gameOverUi = Add<GameOverPanelUiManger>(gameOver);
            gameOverUi.infoText = Ui<Text>(gameOver, "infoText");
            gameOverUi.restartButton = Img(gameOver, "restartButton");
            gameOverUi.blackBackGroundImage = Img(gameOver, "blackBackGroundImage", false);

            // Both settings panels have toggles with the same names, so Commands' set reaches
            // whichever of them is first active in Engine.Objects.
            GameObject setting = Settings(canvas, "settingPanel");
            GameObject settingAtStartUp = Settings(canvas, "settingPanelAtStartUp");
            GameObject moreAppsPanel = Panel(canvas, "moreAppsPanel");
            LoadMoreAppsUiManager moreAppsUi = Add<LoadMoreAppsUiManager>(moreAppsPanel);
            moreAppsUi.appItem = appItem;
            moreAppsUi.appListGrid = Ui<GridLayoutGroup>(moreAppsPanel, "appListGrid");
            GameObject howToPlay = Panel(canvas, "howToPlayPanel");
            Add<HowToPlayScript>(howToPlay);
            GameObject aboutUs = Panel(canvas, "aboutUsPanel");
            // This panel has no script, so the back button's switch lives here: it hides the about
            // panel and shows the start-up panel through UiManager; the indexer overwrites the key
            // if Build runs again.
            Buttons["aboutUsPanel OnBackButtonClick"] = () => { ui.IsEnableAbotPanel = false; ui.IsEnableStartUpPanel = true; };

            GameObject shopPanel = Panel(canvas, "shopPanel");
            ShopPanelScript shopUi = Add<ShopPanelScript>(shopPanel);
            // The shop has three cowrie buttons and three table buttons.
            shopUi.cowrieButtonsText = Texts(shopPanel, "cowrieButtonsText", 3);
            shopUi.tableButtonText = Texts(shopPanel, "tableButtonText", 3);
            shopUi.noAdsButton = Img(shopPanel, "noAdsButton");
            shopUi.handAnimText = Ui<Text>(shopPanel, "handAnimText");

            GameObject progress = Panel(canvas, "progressPanel");
            Add<ProgressScript>(progress).backImage = Img(progress, "backImage", false);
            GameObject alert = Panel(canvas, "alertPanel");
            // The OK button simply deactivates the alert panel.
            Buttons["alertPanel OnOkButtonClick"] = () => alert.SetActive(false);
            // The toast and the text pop-up are separate inactive objects, each with its own
            // ToastManager.
            GameObject toast = Img(canvas, "toastPanel", false);
            Add<ToastManager>(toast);
            GameObject textPopUp = Img(canvas, "textPopUpGameObject", false);
            Add<ToastManager>(textPopUp);
            GameObject pointTextImage = Img(canvas, "pointTextImage", false);
            Add<PointDigitScript>(pointTextImage);

            // The managers' fields.
            ui.spinPanel = spinPanel;
            ui.createServerPanel = createServer;
            ui.joinServerPanel = joinServer;
            ui.startUpPanel = startUp;
            ui.serverSelectionPanel = serverSelection;
            ui.playerListPanel = playerList;
            ui.joinplayerListPanel = joinPlayerList;
            ui.playerNamePanel = playerName;
            ui.statusPanel = status;
            ui.gameOverPanel = gameOver;
            ui.selectPlayerPanel = selectPlayer;
            ui.selectCPUPlayerPanel = selectCpu;
            ui.settingPanel = setting;
            ui.moreAppsPanel = moreAppsPanel;
            ui.backgroundImage = background;
            ui.howToPlayPanel = howToPlay;
            ui.aboutUsPanel = aboutUs;
            ui.shopPanel = shopPanel;
            ui.progressPanel = progress;
            ui.settingPanelAtStartUp = settingAtStartUp;
            ui.alertPanel = alert;
            ui.alertTitle = Ui<Text>(alert, "alertTitle");
            ui.alertMsg = Ui<Text>(alert, "alertMsg");
            ui.toastPanel = toast;
            ui.toastMessage = Ui<Text>(toast, "toastMessage");
            ui.textPopUpSprites = Sprites("great", "excellent", "marvellous", "revenge");
            ui.textPopUpGameObject = textPopUp;

            net.playerNameDisplayTransform = playerImages.Select(p => p.transform).ToArray();
            net.playersNameText = playerNames;
            net.playerImages = playerImages;
            // The player sprites are named after the player tags.
            net.playerSprites = Sprites(Players);
            net.createServerPort = Ui<InputField>(createServer, "createServerPort");
            net.createServerInfoText = Ui<Text>(createServer, "createServerInfoText");
            // A drop-down under the create-server panel, also starting at "2".
            net.selectedPlayerLength = Combo(createServer, "selectedPlayerLength", "2");
            net.joinServerIpAddress = Ui<InputField>(joinServer, "joinServerIpAddress");
            net.joinServerPortNumber = Ui<InputField>(joinServer, "joinServerPortNumber");

            round.crown = crown;
            cowrie.cowries = cowries;
            // The cowrie manager writes to the same Text the spin panel shows.
            cowrie.pointText = spinUi.pointText;
            cowrie.pointTextImage = pointTextImage;
            cowrie.pointSpriteArray = Sprites("one", "two", "three");

            spawn.inAppPurchaseManager = iap;
            spawn.chartBoost = chartBoost;
            spawn.parseInstance = parse;
            // Both fields point at the same object.
            spawn.parseDataInstance = parse;
            spawn.playerOne = pawns[0];
            spawn.playerTwo = pawns[1];
            spawn.playerThree = pawns[2];
            spawn.playerFour = pawns[3];
            spawn.crown = crown;
            // The same camera array is shared with gamePlayUi below.
            spawn.gameCamera = cameras;
            spawn.playerIcon = playerIcons;
            spawn.playerImages = playerImages;
            spawn.playerNamesText = playerNames;

            gamePlayUi.centerCamera = centerCamera;
            gamePlayUi.playerCameras = cameras;
            gamePlayUi.lockRotationButton = Img(gamePlay, "lockRotationButton");
            gamePlayUi.lockRotationSprites = Sprites("rotate", "locked");
            gamePlayUi.logPanel = logPanel;
            gamePlayUi.settingButton = Img(gamePlay, "settingButton");
            gamePlayUi.settingButtonSprites = Sprites("settingClosed", "settingOpen");

            shop.cowrieMaterials = Materials("cowrieWhite", "cowrieGolden", "cowrieGreen");
            shop.boardMaterials = Materials("tableBrown", "tableYellow", "tableGreen");
            // The shop's board is the "table" object, whose material Show reports as table=.
            shop.board = table;
            spinHand.hand = hand;
            spinHand.handPrefab = handPrefab;
        }

        /// <summary>The object of that name under the parent (at any depth), created there when not placed yet.</summary>
        static GameObject Obj(string name, GameObject parent = null, bool active = true, string tag = null)
        {
            // Only objects under the given parent are searched; a root object is always created
            // anew. Active state and tag are applied only on creation, so an object that is found
            // keeps its own.
            GameObject found = parent == null ? null : Find(parent.transform, name);
            if (found != null)
            {
                return found;
            }
            GameObject go = new GameObject(name);
            // The active state is set before parenting, so a new child under the inactive prefab
            // holder is inactive in the hierarchy from the start.
            go.SetActive(active);
            if (parent != null)
            {
                // false keeps the local position, rotation and scale instead of the world ones.
                go.transform.SetParent(parent.transform, false);
            }
            if (tag != null)
            {
                go.tag = tag;
            }
            return go;
        }

        static GameObject Find(Transform parent, string name)
        {
            // Depth-first in sibling order, returning the first match, so a match deep in an
            // earlier child wins over a direct child further on.
            foreach (Transform child in parent)
            {
                GameObject found = child.name == name ? child.gameObject : Find(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        static T Add<T>(GameObject go) where T : Component, new()
        {
            // Returns the existing component of that type when there is one, so a repeated Add
            // never adds a second.
            return go.GetComponent<T>() ?? go.AddComponent<T>();
        }

        static T Ui<T>(GameObject parent, string name) where T : Component, new()
        {
            // Finds or creates the named child, then finds or adds the component on it.
            return Add<T>(Obj(name, parent));
        }

        static GameObject Img(GameObject parent, string name, bool active = true)
        {
            GameObject go = Obj(name, parent, active);
            Add<Image>(go);
            return go;
        }

        static Text[] Texts(GameObject parent, string name, int count = 4)
        {
            // count Text children named name0, name1, and so on; four unless stated.
            return Enumerable.Range(0, count).Select(i => Ui<Text>(parent, name + i)).ToArray();
        }

        /// <summary>A panel the UiManager shows and hides, with the Animator its show/hide triggers go to.</summary>
        static GameObject Panel(GameObject canvas, string name, bool active = false)
        {
            // Each panel gets an Animator, as its summary says, and an Image for its background.
            GameObject panel = Obj(name, canvas, active);
            Add<Animator>(panel);
            Add<Image>(panel);
            return panel;
        }

        /// <summary>A drop-down: the panel's title button opens "comboPanel", whose items write the chosen number.</summary>
        static Text Combo(GameObject panel, string textName, string initial)
        {
            // The chosen-value Text shows the initial number; the list below it starts inactive.
            Text selected = Ui<Text>(panel, textName);
            selected.text = initial;
            GameObject list = Obj("comboPanel", panel, false);
            ComboPanelScript combo = Add<ComboPanelScript>(list);
            combo.comboboxSelectedItem = selected;
            combo.comboPanel = list;
            // Through Add, a panel holds at most one SelectPlayerScript, pointed at this list.
            Add<SelectPlayerScript>(panel).comboPanel = list;
            return selected;
        }

        static GameObject PlayerList(GameObject canvas, string name, GameObject item)
        {
            GameObject panel = Panel(canvas, name);
            PlayerListUiManager list = Add<PlayerListUiManager>(panel);
            list.playerListGrid = Ui<GridLayoutGroup>(panel, "playerListGrid");
            list.item = item;
            list.ipAddress = Ui<Text>(panel, "ipAddress");
            list.InfoNoOfPlayerToConnectText = Ui<Text>(panel, "InfoNoOfPlayerToConnectText");
            list.infoText = Ui<Text>(panel, "infoText");
            // The named child carries a RectTransform through Add, like the other UI parts.
            list.listRectTransform = Ui<RectTransform>(panel, "listRectTransform");
            list.disconnectButton = Img(panel, "disconnectButton");
            list.playerListBackgroundImage = Img(panel, "playerListBackgroundImage", false);
            return panel;
        }

        static GameObject Settings(GameObject canvas, string name)
        {
            GameObject panel = Panel(canvas, name);
            SettingsPanelScript settings = Add<SettingsPanelScript>(panel);
            settings.sound = Ui<Toggle>(panel, "sound");
            settings.music = Ui<Toggle>(panel, "music");
            settings.spinCowrie = Ui<Toggle>(panel, "spinCowrie");
            // Points at the same object as the spinCowrie toggle.
            settings.spinCowrieTogle = settings.spinCowrie.gameObject;
            return panel;
        }

        static GameObject Camera(string name, bool active)
        {
            // Every camera gets the MainCamera tag and sits at (0, 60, -40), looking at the
            // board's centre from above the row-5 side.
            GameObject go = Obj(name, null, active, "MainCamera");
            Add<UnityEngine.Camera>(go);
            go.transform.position = new Vector3(0f, 60f, -40f);
            go.transform.LookAt(Vector3.zero);
            return go;
        }

        static Sprite[] Sprites(params string[] names)
        {
            // Sprites and materials are bare objects carrying only their names, which Show prints.
            return names.Select(n => new Sprite { name = n }).ToArray();
        }

        static Material[] Materials(params string[] names)
        {
            return names.Select(n => new Material { name = n }).ToArray();
        }
    }
}
