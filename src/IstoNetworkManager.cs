/*
 * Runs the lobby of a local network game on Unity's legacy Network API. The host creates a server
 * and announces it through ServerDiscovery, and clients join by address and port. The host holds
 * the player list: each joining client sends its name by RPC, and the host appends it and sends
 * the whole list back as one '*'-joined string, which clients split again. A peer's connection
 * index picks its pawn and player tag through ObjectSpawnManager and RoundManager. SetPlayerName
 * then rotates the name slots so the local player always sits in slot 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text.RegularExpressions;
using UnityEngine.UI;

public class IstoNetworkManager : MonoBehaviour {

    private string gameName="ISTO";
    private string ip="127.0.0.1";
    private int port=23720;
    private NetworkView network;
    /// <summary>
    /// Names in join order. Entry 0 is the host, and later entries follow the order in which
    /// SetPlayerNameToServer ran on the host.
    /// </summary>
    private List<string> playerList=new List<string>();
    /// <summary>
    /// The selected player count minus one. The host sets it in OnCreateServerButtonClick, and
    /// clients receive it through InstantiatePlayer. SetPlayerName uses it as the last list index.
    /// </summary>
    private int noOfPlayer;
    private string serverName;
    private string remotePlayerName;
    private bool isDisconnectServer;
    private bool isNetworkGame;
    private bool isCPUGame;
    private ServerDiscovery discovery=new ServerDiscovery();

    /// <summary>
    /// Four slots each, indexed 0 to 3 by SetPlayerName; slot 0 always shows the local player.
    /// </summary>
    public  Transform[] playerNameDisplayTransform;
    public  Text[] playersNameText;
    public  GameObject[] playerImages;
    public  Sprite[] playerSprites;
    public  InputField createServerPort;
    public  Text createServerInfoText;
    public  Text selectedPlayerLength;
    public  InputField joinServerIpAddress;
    public  InputField joinServerPortNumber;

    private static IstoNetworkManager networkManagerInstance;


    void Awake()
    {
        networkManagerInstance=this;
    }
    // Use this for initialization
    void Start () {
       // Fills the input fields with the current defaults, so the join and create fields start
       // with this IP and port.
       network=GetComponent<NetworkView>();
       createServerPort.text=""+port;
       joinServerPortNumber.text=""+port;
       joinServerIpAddress.text=""+ip;
    }
	
    // Update is called once per frame
    void Update () {
	
    }

    void OnServerInitialized () {
          // With no connections yet, Network.connections.Length is 0 here, so the host takes index
          // 0 and is first in playerList.
          if(playerList.Count>0)  {
              playerList.Clear();    
          }
          playerList.Add(PlayerName);
          UiManager.Instance.IsEnablePlayerListPanel=true;
          ObjectSpawnManager.Instance.InstantiatePlayerPawnInNetwork(Network.connections.Length);
          RoundManager.Instance.SetMyPlayerTag(Network.connections.Length);
          StartCoroutine(AnnounceServer());
         
        
    }

    /// <summary>
    /// Tells the join panels on the network of this server once a second, until the player list panel
    /// closes as the game starts, or the server stops.
    /// </summary>
    IEnumerator AnnounceServer () {
        // Announcement format is name*ip*port, which matches the three-part check in
        // JoinServerPanelScript.SetServerName.
        string data=PlayerName+"*"+Network.player.ipAddress+"*"+port;
        // The loop ends when this peer stops being the server, or when DisablePlayerListPanels
        // closes the player list panel.
        while(Network.isServer && UiManager.Instance.IsEnablePlayerListPanel) {
            discovery.Announce(data);
            yield return new WaitForSeconds(1.0f);
        }
    }

    void OnConnectedToServer () {
        
        AudioManager.Instance.PlayAudioClip("serverConnect");

        UiManager.Instance.IsEnableJoinPlayerListPanel=true;
        UiManager.Instance.IsEnableJoinServerPanel=false;

        // AllBuffered makes every peer, including ones that join later, run SetPlayerNameToServer,
        // but only the host acts on it.
        network.RPC("SetPlayerNameToServer",RPCMode.AllBuffered,PlayerName);  

        UiManager.Instance.IsEnableJoinServerPanel=false;      
    }

    void OnPlayerConnected (NetworkPlayer player) {
        UiManager.Instance.IsEnableJoinServerPanel=false;
        // The new client's index is the connection count at this moment, so the first client gets
        // 1 and the second gets 2. With four players noOfPlayer is 3, so the lobby panels close
        // once the host's list holds 3 or more names.
        network.RPC("InstantiatePlayer",player,Network.connections.Length,noOfPlayer);
        if(Network.isServer && playerList.Count>=noOfPlayer)
        {
           network.RPC("DisablePlayerListPanels",RPCMode.AllBuffered);
        }
    }

    void OnDisconnectedFromServer () {
        AudioManager.Instance.PlayAudioClip("serverDisconnect");
        if(Network.isClient)  {
         // Only clients set this flag; the host losing the server does not.
         IsDisconnectServer=true;
         UiManager.Instance.ShowAlert("ISTO","Server Disconnected....!");

        }
         
    }

    void OnPlayerDisconnected () {
    }

    [RPC]
    void InstantiatePlayer(int index,int totPlayer) {
        NumberOfPlayer=totPlayer;
        ObjectSpawnManager.Instance.InstantiatePlayerPawnInNetwork(index);
        RoundManager.Instance.SetMyPlayerTag(index);
    }

    [RPC]
    void RefreshPlayerList(string playerNameString) {
        // Replaces the whole local list with the host's order, so every peer indexes names the
        // same way.
        char[] splitChar={'*'};
        string[] splitString= playerNameString.Split(splitChar);
        playerList.Clear();
        for (int i = 0; i < splitString.Length; i++)
        {
            playerList.Add(splitString[i]);
        }
    }

    [RPC]
    void SetPlayerNameToServer(string remotePlayerName) {
        if(Network.isServer)
        {
             // Only the host appends. OthersBuffered sends the full list to every client,
             // including clients that connect later.
             playerList.Add(remotePlayerName);
             string playerNameString=ConvertPlayerListToString();
             network.RPC("RefreshPlayerList",RPCMode.OthersBuffered,playerNameString);
        }
        
    }

    [RPC]
    public void DisablePlayerListPanels()  {
        UiManager.Instance.IsEnablePlayerListPanel=false;
        UiManager.Instance.IsEnableJoinPlayerListPanel=false;
    }
	
    public void SetPlayerName() {

             // For playerOne, list order maps straight to slots 0 to noOfPlayer.
             if(RoundManager.Instance.MyPlayerTag=="playerOne") {
                 for(int i=0;i<=noOfPlayer;i++) {
                     playersNameText[i].text=playerList[i];
                     playerImages[i].SetActive(true);
                 }
             }else if(RoundManager.Instance.MyPlayerTag=="playerTwo") {

                 // The other tags start at an offset and wrap after slot 3, so the local player
                 // lands in slot 0. For playerTwo, entry 0 goes to slot 3 and entry 1 to slot 0.
                 // playerThree starts at 2 and playerFour at 1 in the same way. The sprite follows
                 // each list entry.
                 int index=3;
                 for(int i=0;i<=noOfPlayer;i++) {
                     playersNameText[index].text=playerList[i];
                     playerImages[index].SetActive(true);
                     playerImages[index].GetComponent<Image>().sprite=playerSprites[i];
                     index++;
                     if(index>3){
                        index=0;
                     }
                 }
             }else if(RoundManager.Instance.MyPlayerTag=="playerThree") {

                 int index=2;
                 for(int i=0;i<=noOfPlayer;i++) {
                     playersNameText[index].text=playerList[i];
                     playerImages[index].SetActive(true);
                     playerImages[index].GetComponent<Image>().sprite=playerSprites[i];
                     index++;
                     if(index>3){
                        index=0;
                     }
                 }
             }else if(RoundManager.Instance.MyPlayerTag=="playerFour") {

                 int index=1;
                 for(int i=0;i<=noOfPlayer;i++) {
                     playersNameText[index].text=playerList[i];
                     playerImages[index].SetActive(true);
                     playerImages[index].GetComponent<Image>().sprite=playerSprites[i];
                     index++;
                     if(index>3){
                        index=0;
                     }
                 }
             }

    }
    public void CreateServer (int playerLength,int remotePort) {
        // The first argument caps incoming connections, and false turns off NAT punchthrough.
        Network.InitializeServer(playerLength,remotePort,false);
        
    }

    public void Joinserver (int port,string ipAddress) {
        
        Network.Connect(ipAddress,port);
    }

    /// <summary>
    /// Joins names with '*' and no trailing separator: A, B and C give "A*B*C", and an empty list
    /// gives an empty string.
    /// </summary>
    public string ConvertPlayerListToString() {
        string playerNameString=string.Empty;
        for(int i=0;i<playerList.Count;i++) {
            if(i==0){
             playerNameString+=playerList[i];
            }else {
             playerNameString+="*"+playerList[i];
            }
        }
        return playerNameString;
    }

    /// <summary>
    /// Tags map to list positions 0 to 3; any other tag returns an empty string.
    /// </summary>
    public string GetPlayerNameFromTag(string tag) {
        string name=string.Empty;
        if(tag=="playerOne") {
            name=playerList[0];
        }else if (tag=="playerTwo") {
            name=playerList[1];
        }else if (tag=="playerThree") {
            name=playerList[2];
        }else if (tag=="playerFour") {
            name=playerList[3];
        }
        return name;
    }

    void SeverDisconnect () {
        // Reloads the current scene.
        Application.LoadLevel(Application.loadedLevel);
    }

    [RPC]
    private void SetNumberOfPlayer (int length) {
              Instance.NumberOfPlayer=length;
    }

    public static IstoNetworkManager Instance {  
        get {
            return networkManagerInstance;
        }
    }

    public string IP {
        get {
            return ip;
        }
        set
        {
            ip=value;
        }
    }  

     public int PORT {
        get {
            return port;
        }
        set
        {
            port=value;
        }
    }   

     public int NumberOfPlayer {
        get {
            return noOfPlayer;
        }
        set
        {
            noOfPlayer=value;
        }
    }    

     public string PlayerName {
        get {
            // Stored in PlayerPrefs, so it lasts between sessions. An unset name reads as an empty
            // string.
            return PlayerPrefs.GetString("PlayerName");
        }
        set  {
            PlayerPrefs.SetString("PlayerName",value);
        }
    }    

     public string GameName {
        
        get {
            return gameName;
        }
        set
        {
            gameName=value;
        }
    }  

      public List<string> GetPlayerList {
        get {
            return playerList;
        }
    }  

      public bool IsDisconnectServer {
        get
        {
            return isDisconnectServer;
        }
        set
        {
            isDisconnectServer=value;
        }
    }  

     public bool IsNetworkGame {
        get {
            return isNetworkGame;
        }
        set
        {
            isNetworkGame=value;
        }
    } 

    public bool IsCPUGame {
        get {
            return isCPUGame;
        }
        set
        {
            isCPUGame=value;
        }
    }


///////////Button OnClick Functions//////////
    public void OnCreateServerButtonClick () {
      
         // Clears all four seats from the board and resets the turn pointer and crown before
         // hosting.
         BoardManager.Instance.RemovePlayerFromBoard("playerOne");
         BoardManager.Instance.RemovePlayerFromBoard("playerTwo");
         BoardManager.Instance.RemovePlayerFromBoard("playerThree");
         BoardManager.Instance.RemovePlayerFromBoard("playerFour");
         RoundManager.Instance.Pointer=0; 
         RoundManager.Instance.SetCrown("playerOne");

          if(playerList.Count>0)  {
              playerList.Clear();    
          }
         UiManager.Instance.IsEnableCreateServerPanel=false;
         // The text holds the total player count; minus one gives the number of remote connections
         // the server accepts, so 4 gives 3.
         noOfPlayer=int.Parse(selectedPlayerLength.text)-1;
         // An empty field keeps the previous port. Text that is not a number makes int.Parse
         // throw.
         if(createServerPort.text!=string.Empty) {
             port=int.Parse(createServerPort.text);
         }
        
        CreateServer(noOfPlayer,port);
        
    }

     public void OnJoinServerButtonClick () {
          if(playerList.Count>0)  {
              playerList.Clear();    
          }
         // The port is the first run of digits in the text; with none, nothing is joined.
         Match m = Regex.Match(joinServerPortNumber.text,"([0-9]+)");
            if(m.Success) {  
               ip=joinServerIpAddress.text;
               port=int.Parse(m.Value);
                Joinserver(port,ip);
        }
    }

     public void OnJoinServerButtonClick (GameObject IpAddress) {
        // The button's GameObject name holds the server IP, set by
        // JoinServerPanelScript.SetServerDetail. The port is this manager's current one, not the
        // announced one.
        Joinserver(port,IpAddress.name);
    }

    public void OnBackButtonClick () {
        // Returns from the join and create panels to server selection.
        AudioManager.Instance.StopAudio();
        AudioManager.Instance.PlayAudioClip("back");
        UiManager.Instance.IsEnableJoinServerPanel=false;
        UiManager.Instance.IsEnableCreateServerPanel=false;
        UiManager.Instance.IsEnableServerSelectionPanel=true;

    }

}
