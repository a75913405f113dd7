using UnityEngine;

/// <summary>
/// Owns the turn pointer (an index into players) and tracks which players have left, keeping both
/// in step across peers by RPC.
/// </summary>
public class RoundManager : MonoBehaviour
{

    #region Private Variable

    private string[] players = new string[] { "playerOne", "playerTwo", "playerThree", "playerFour" };
    private int pointer = 0;
    /// <summary>
    /// Index 0 through 3 stands for player one through four.
    /// </summary>
    private bool[] gameLeavePlayers = new bool[4]; //1 index -> 0 for player one, 1 index ->1 for player two, 1 index ->2 for player three, 1 index ->3 forplayer four
    private int point = 0;
    private bool isSpin;
    private BoardManager boardManager;
    private NetworkView network;

    private string myPlayerTag = string.Empty;
    private bool isPointerMove;
    private static RoundManager instance;
    /// <summary>
    /// Reset to 1 each time a turn is handed over in SetPointer.
    /// </summary>
    private int ternTimes = 1;

    #endregion

    #region Public Variable
    public GameObject crown;

    #endregion

    #region Monobehavior Methods

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        network = GetComponent<NetworkView>();
        boardManager = BoardManager.Instance;
        // The crown begins on player one, and this device starts as player one until
        // SetMyPlayerTag changes it.
        SetCrown("playerOne");
        myPlayerTag = players[0];

    }

    // Update is called once per frame
    void Update()
    {
    }

    #endregion

    #region Public Events

    /// <summary>
    /// Puts the crown on the first square of that player's walk-through path; an unknown tag sends
    /// it to the origin.
    /// </summary>
    public void SetCrown(string currentPlayer)
    {
        Vector3 crownPos = Vector3.zero; //make cr;own position to zero
        if (currentPlayer == "playerOne")
        {    //set crown positon based on percent position
            crownPos = boardManager.GetBoard["" + boardManager.GetPlayerOneWalkThrough[0]].transform.position; //here get board dictionary and access it by using string -> player walk through colunmn
        }
        else if (currentPlayer == "playerTwo")
        {
            crownPos = boardManager.GetBoard["" + boardManager.GetPlayerTwoWalkThrough[0]].transform.position;
        }
        else if (currentPlayer == "playerThree")
        {
            crownPos = boardManager.GetBoard["" + boardManager.GetPlayerThreeWalkThrough[0]].transform.position;
        }
        else if (currentPlayer == "playerFour")
        {
            crownPos = boardManager.GetBoard["" + boardManager.GetPlayerFourWalkThrough[0]].transform.position;
        }
        crown.transform.position = crownPos;   // set actual crown position
    }

    /// <summary>
    /// Runs MovePointer on every peer, then sends this peer's pointer to the others, buffered so
    /// players who join later receive it too.
    /// </summary>
    public void MoveToNextPointer(bool isMove)
    { //call by cowrie manager after spining..
        if (isMove)
        {
            network.RPC("MovePointer", RPCMode.All, 1);
        }
        else
        {
            network.RPC("MovePointer", RPCMode.All, 0);
        }
        network.RPC("SetPointer", RPCMode.OthersBuffered, pointer);	//set pointer index(move to next turn players)

    }


    /// <summary>
    /// Call by RPC -> using roundManger and NetworkView (MovePointer is RPC method)
    /// based on increment usually fals only add one
    /// increment variable toatly used in RPC calling -> 1 = move 0= don't move 
    /// </summary>
    /// <param name="increment"></param>
    [RPC]
    public void MovePointer(int increment)
    { 
        if (increment == 1)
        { //move to next turn
            // Every departed player in a row is skipped, at most once round the table.
            pointer++;	//index increment
            for (int i = 0; i < players.Length && IsPlayerLeaveGame(GetCurrentPlayerTag); i++)
            {
                pointer++;
            }
        }

        int counter = 0;
        // Goes round the table NumberOfPlayer + 1 times, skipping every player with all 4 pawns in
        // the centre; counter holds how many skips happened.
        for (int i = 0; i <= IstoNetworkManager.Instance.NumberOfPlayer; i++)
        {
            if (pointer > IstoNetworkManager.Instance.NumberOfPlayer)
            {
                pointer = 0;
            }
            if (boardManager.GetNoOfPawnInCenter(GetCurrentPlayerTag) == 4)
            {
                pointer++;
                counter++;
            }

        }
        int disconnect_user = GetNumberOfPlayerLeaveGame();

        // When every player still present has finished, the game is over; if everyone has left,
        // the server disconnects and the start screen is shown.
        if (counter == IstoNetworkManager.Instance.NumberOfPlayer - disconnect_user)
        { //for all players finish there's petan
            if (disconnect_user == IstoNetworkManager.Instance.NumberOfPlayer)
            {
                if (Network.isServer)
                {
                    Network.Disconnect();
                }
                UiManager.Instance.IsEnableStartUpPanel = true;
            }
            else
            {
                if (IstoNetworkManager.Instance.IsNetworkGame)
                {
                    network.RPC("ActiveGameOverPanel", RPCMode.AllBuffered);
                }
                else
                {
                    ActiveGameOverPanel();
                }
            }
        }
        // Wraps the index again, since the skips in the loop can push it past the last player.
        if (pointer > IstoNetworkManager.Instance.NumberOfPlayer)
        {
            pointer = 0;
        }

        // Only an actual move sends the new turn to the other peers; otherwise the same player
        // gets to spin again.
        if (increment >= 1)
        { //for point player active activity..
            SetCrown(GetCurrentPlayerTag);
            if (IstoNetworkManager.Instance.IsNetworkGame)
            {
                network.RPC("SetPointer", RPCMode.OthersBuffered, pointer);

            }
            else
            {
                MyPlayerTag = GetCurrentPlayerTag;
                SetPointer(pointer);
            }
            // GetPlayerList is indexed by pointer, so it must have an entry for every seat.
            LogPanelUiManager.Instance.SetLogTitle(IstoNetworkManager.Instance.GetPlayerList[pointer] + "'s Tern..");
        }
        else
        {
            if (!IstoNetworkManager.Instance.IsNetworkGame)
            {
                MyPlayerTag = GetCurrentPlayerTag;
                SetCrown(GetCurrentPlayerTag);
            }
            OpenSpinPanel(GetCurrentPlayerTag);
        }
    }

    /// <summary>
    /// this is a rPC call
    /// it called by above method (network Method-> MovePointer)
    /// </summary>
    /// <param name="index"></param>
    [RPC]
    public void SetPointer(int index)
    {   //call from RPC -> SetPointer ->for player pointer position
        pointer = index;
        ternTimes = 1;
        OpenSpinPanel(GetCurrentPlayerTag);
        SetCrown(GetCurrentPlayerTag);
        CowrieManager.Instance.ResetFOURS_And_EIGHTS_Counter();
    }

    /// <summary>
    /// A CPU seat spins by itself; a human gets the spin panel only if it is their own tag and they
    /// still have fewer than 4 pawns in the centre.
    /// </summary>
    public void OpenSpinPanel(string pTag)
    {  //enable spin panel only for end player
        if (IstoNetworkManager.Instance.IsCPUGame && BoardManager.Instance.GetCPUPlayerDictionary()[pTag])
        {
            CowrieManager.Instance.DestroyCowries();
            CowrieManager.Instance.SpinCowries();
        }
        else if (pTag == myPlayerTag)
        {   //based on myPlayerTag 
            if (boardManager.GetNoOfPawnInCenter(pTag) < 4)
            {
                UiManager.Instance.IsEnableSpinPanel = true; //this is C#(model) property...if theme set it as a true or false actual(GameObject) 
            }
            else
            {
                Debug.Log("You Are Winner....");
            }
        }
    }

    public void SetMyPlayerTag(int index)
    {    //call by RPC
        myPlayerTag = players[index];
    }

    /// <summary>
    /// In a network game the leave goes out buffered, so peers that connect later still receive it.
    /// </summary>
    public void CallSetPlayerLeaveGameRPC(string pTag)
    {
        if (IstoNetworkManager.Instance.IsNetworkGame)
        {
            network.RPC("SetPlayerLeaveGame", RPCMode.AllBuffered, pTag);
        }
        else
        {
            SetPlayerLeaveGame(pTag);
        }
    }


    [RPC]
    void SetPlayerLeaveGame(string pTag)
    {
        // An unknown tag falls back to index 0.
        int index = 0;
        if (pTag == "playerOne")
        {
            index = 0;
        }
        else if (pTag == "playerTwo")
        {
            index = 1;
        }
        else if (pTag == "playerThree")
        {
            index = 2;
        }
        else if (pTag == "playerFour")
        {
            index = 3;
        }
        gameLeavePlayers[index] = true;
        if (MyPlayerTag != pTag)
        {
            UiManager.Instance.ShowToast(IstoNetworkManager.Instance.GetPlayerNameFromTag(pTag) + " Leave Game...!");
        }
        if (Network.isServer)
        {
            UiManager.Instance.ShowAlert("ISTO", IstoNetworkManager.Instance.GetPlayerNameFromTag(pTag) + " Disconnected....!");
        }
        // Blanks the player's name in the list instead of removing it, so the indexes still match
        // the seats.
        IstoNetworkManager.Instance.GetPlayerList[index] = "-";

    }

    public bool IsPlayerLeaveGame(string pTag)
    {
        int index = 0;
        if (pTag == "playerOne")
        {
            index = 0;
        }
        else if (pTag == "playerTwo")
        {
            index = 1;
        }
        else if (pTag == "playerThree")
        {
            index = 2;
        }
        else if (pTag == "playerFour")
        {
            index = 3;
        }
        return gameLeavePlayers[index];
    }

    public void ResetLeavePlayerFlag()
    {
        for (int i = 0; i < gameLeavePlayers.Length; i++)
        {
            gameLeavePlayers[i] = false;
        }
    }

    [RPC]
    public void ActiveGameOverPanel()
    {
        UiManager.Instance.IsEnableGameOverPanel = true;
    }

    public void CallDeactiveGameOverPanelRPC()
    {
        if (IstoNetworkManager.Instance.IsNetworkGame)
        {
            network.RPC("DeactiveGameOverPanel", RPCMode.AllBuffered);
        }
        else
        {
            DeactiveGameOverPanel();
        }
    }

    [RPC]
    public void DeactiveGameOverPanel()
    {

        // Game over may have paused the game, so time is started again here.
        if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
        }
        UiManager.Instance.IsEnableGameOverPanel = false;
    }

    public int GetNumberOfPlayerLeaveGame()
    {
        int counter = 0;
        for (int i = 0; i < gameLeavePlayers.Length; i++)
        {
            if (gameLeavePlayers[i])
            {
                counter++;
            }
        }
        return counter;
    }




    #endregion

    #region Public Variables

    public static RoundManager Instance
    { 
        // prefabs Instance

        get
        {
            return instance;
        }
    }

    /// <summary>
    /// this is the actual model with help of this model poperty we call/change the ON_OFF panel 
    /// </summary>
    public string GetCurrentPlayerTag
    { //return player tag based on pointer
        // Reading this can change pointer, wrapping it back to 0 when it goes past the last
        // player.
        get
        {
            if (pointer > IstoNetworkManager.Instance.NumberOfPlayer)
            {
                pointer = 0;
            }
            return players[pointer];
        }
    }

    public int Points
    {
        get
        {
            return point;
        }
        set
        {
            point = value;
        }
    }

    public int TernTimes
    {
        get
        {
            return ternTimes;
        }
        set
        {
            ternTimes = value;
        }
    }

    public bool IsSpin
    {
        get
        {
            return isSpin;
        }
        set
        {
            isSpin = value;
        }
    }

    public string MyPlayerTag
    { //this is tag asigned when player tern and this players player tag
        get
        {
            return myPlayerTag;
        }
        set
        {
            myPlayerTag = value;
        }
    }
    public bool IsPointerMove
    {
        get
        {
            return isPointerMove;
        }
        set
        {
            isPointerMove = value;
        }
    }

    public int Pointer
    {
        get
        {
            return pointer;
        }
        set
        {
            pointer = value;
        }
    }

    public string[] GetPlayersTag
    {
        get
        {
            return players;
        }
    }

    #endregion

}
