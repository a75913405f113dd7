/*
 * Shows the network lobby's player list and, when the panel closes while still connected, starts
 * the networked game. Update polls IstoNetworkManager's player list each frame and rebuilds the
 * grid rows whenever the list has grown. It keeps the count seen so far in lastLength. OnEnable
 * sets up the host or client view, and OnDisable hands control to the board, spin panel and ads.
 * The back button disconnects and reloads the scene, and Instance exposes the last-awakened copy
 * to other scripts.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PlayerListUiManager: MonoBehaviour
{

    #region Private Variables

    private static PlayerListUiManager playerList;

    #endregion

    #region Public Variables

    public GridLayoutGroup playerListGrid;  //for set the group of player
    public GameObject item;       //add playerName Next to connect device name.
    public Text ipAddress, InfoNoOfPlayerToConnectText, infoText;   // show the networkGame UI (server(ipAddress),Create server,client)
    /// <summary>
    /// Player count at the last rebuild; reset to 0 in Start and OnDisable so the next opening
    /// rebuilds the list from scratch.
    /// </summary>
    private int lastLength;
    public RectTransform listRectTransform;
    public GameObject disconnectButton;
    public GameObject playerListBackgroundImage;
     #endregion

    #region Monobehaviour Methods

    void Awake()
    {
        // Instance stays null until this Awake runs.
        playerList = this;
    }
    void OnEnable()
    {
        playerListBackgroundImage.SetActive(true);
        if (Network.isServer)
        {
            ipAddress.text = "Ip Address   :  " + Network.player.ipAddress;
            // NumberOfPlayer holds the chosen player count minus one, so adding one shows the head
            // count, e.g. 3 gives "Wait For 4 Players...!".
            InfoNoOfPlayerToConnectText.text = "Wait For " + (IstoNetworkManager.Instance.NumberOfPlayer + 1) + " Players...!";
            // If the shared list already holds entries, the first Update rebuild replaces this row
            // along with the rest of the grid.
            AddPlayerToList(true, PlayerPrefs.GetString("PlayerName"));  //here call addPlayerToList method 
            disconnectButton.SetActive(true);
        }
        else
        {
            infoText.text = "Connected Players...";
            ipAddress.enabled = false;
            InfoNoOfPlayerToConnectText.enabled = false;
            disconnectButton.SetActive(false);
        }
        UiManager.Instance.IsEnableBackgroundImage = true;
    }

    void Start()
    {
        lastLength = 0;

    }

    /// <summary>
    /// refresh the list only when the number of players grows
    /// </summary>
    void Update()
    {
        // Only growth triggers a rebuild; a list that shrinks, or keeps its length while names
        // change, leaves the rows as they are.
        if (IstoNetworkManager.Instance.GetPlayerList.Count > lastLength)
        {
            lastLength = IstoNetworkManager.Instance.GetPlayerList.Count;
            RefreshPlayerList();
        }
    }

    void OnDisable()
    {
        lastLength = 0;
        // Closed by leaving the lobby (disconnected, the scene reloading): no game starts.
        if (!Network.isServer && !Network.isClient)
        {
            return;
        }
        // From here on, the lobby closing means the game begins: music, a bottom-left banner, the
        // ad ratio and the board rotation for this player's seat are set up.
        AudioManager.Instance.StartInGameLoop(AudioManager.Instance.IsMusic);
        GoogleAdsManager.Instance.RequestBanner(GoogleMobileAds.Api.AdSize.Banner, GoogleMobileAds.Api.AdPosition.BottomLeft);
        GoogleAdsManager.Instance.AdDisplayRatio = 5;
        if (ObjectSpawnManager.Instance != null)
        {
            ObjectSpawnManager.Instance.RotateBoardAsPerPlayer(RoundManager.Instance.MyPlayerTag);//here call ObjectSpawn Manger method
        }
        IstoNetworkManager.Instance.SetPlayerName();
        // Only the host counts the game, titles the log with its own name and opens its spin
        // panel, so the first turn is shown as the host's.
        if (Network.isServer)
        {
            ParseDataManager.Instance.IncrementColumnValue(ParseDataManager.ISTO_TABLE.NetworkGame);
            LogPanelUiManager.Instance.SetLogTitle(IstoNetworkManager.Instance.PlayerName + "'s  Tern..");
            UiManager.Instance.IsEnableSpinPanel = true;
        }

        BoardManager.Instance.IsRotateBoard = true;
        UiManager.Instance.IsEnableBackgroundImage = false;
        playerListBackgroundImage.SetActive(false);
        UiManager.Instance.IsEnableBackgroundImage = false;

    }

    #endregion

    #region Public Events

    public void AddPlayerToList(bool isServer, string name)
    {
        string str = string.Empty;
        if (isServer)
        {
            str = " Created Server";
        }
        else
        {
            str = " Connected To Server";
        }
        // The row label is the name, a space, then the status text with its own leading space,
        // e.g. "Host" on the server gives "Host  Created Server".
        GameObject temp = Instantiate(item) as GameObject;
        temp.GetComponentInChildren<Text>().text = string.Empty + name + " " + str;
        temp.transform.SetParent(playerListGrid.transform);
    }

    /// <summary>
    /// Refresh PlayerList
    /// </summary>
    public void RefreshPlayerList()
    {
        // GetComponentsInChildren returns the grid's own Transform first, so the loop starts at 1
        // to keep the grid. Destroy takes effect at frame end, after the new rows are added.
        Transform[] t = playerListGrid.GetComponentsInChildren<Transform>();
        for (int i = 1; i < t.Length; i++)
        {
            Destroy(t[i].gameObject);
        }
        List<string> list = IstoNetworkManager.Instance.GetPlayerList;
        string str = string.Empty;
        for (int i = 0; i < list.Count; i++)
        {
            str = " Connected To Server";
            // The first entry in the shared list is labeled as the server and every later one as a
            // client.
            if (i == 0)
            {
                str = " Created Server";
            }
            GameObject temp = Instantiate(item) as GameObject;
            temp.GetComponentInChildren<Text>().text = string.Empty + list[i] + " " + str;
            temp.transform.SetParent(playerListGrid.transform);
        }
    }

    public void OnBackButtonClick()
    {
        AudioManager.Instance.PlayAudioClip("back");
        Network.Disconnect();
        // Reloading the current scene after the disconnect discards all lobby and board state.
        Application.LoadLevel(Application.loadedLevel);
    }

    #endregion

    #region Public Properties

    public static PlayerListUiManager Instance
    { //class creation...

        get
        {
            return playerList;
        }
    }

    #endregion
}
