using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holds the 25 cells and the four walk-through paths, marks where a throw takes each pawn, turns a
/// touch on a pawn into its move, and keeps the centre, capture and winner statistics.
/// </summary>
public class BoardManager : MonoBehaviour
{

    #region Private Variable

    private string[] players = new string[] { "playerOne", "playerTwo", "playerThree", "playerFour" };
    private Dictionary<string, GameObject> board = new Dictionary<string, GameObject>();
    /// <summary>
    /// 16 cells of the outer ring from the start cell, 7 of the inner path, then the centre 33.
    /// Players two to four walk player one's path turned a quarter turn each.
    /// </summary>
    private int[] playerOneWalkThrough = new int[] { 53, 54, 55, 45, 35, 25, 15, 14, 13, 12, 11, 21, 31, 41, 51, 52, 42, 32, 22, 23, 24, 34, 44, 33 };
    private int[] playerTwoWalkThrough = new int[] { 35, 25, 15, 14, 13, 12, 11, 21, 31, 41, 51, 52, 53, 54, 55, 45, 44, 43, 42, 32, 22, 23, 24, 33 };
    private int[] playerThreeWalkThrough = new int[] { 13, 12, 11, 21, 31, 41, 51, 52, 53, 54, 55, 45, 35, 25, 15, 14, 24, 34, 44, 43, 42, 32, 22, 33 };
    private int[] playerFourWalkThrough = new int[] { 31, 41, 51, 52, 53, 54, 55, 45, 35, 25, 15, 14, 13, 12, 11, 21, 22, 23, 24, 34, 44, 43, 42, 33 };
    private Dictionary<string, bool> cpuPlayers = new Dictionary<string, bool>();
    private bool[] cracking = new bool[4];
    private List<int> noOfPawnInCenter = new List<int>() { 0, 0, 0, 0 };
    private List<int> noOfTimeGetCrack = new List<int>() { 0, 0, 0, 0 };
    private List<string> winnerPlayers = new List<string>();
    private List<GameObject> indicators = new List<GameObject>();
    private bool isPlayerMoving;
    private bool isResetingGame;
    private bool isRotateBoard;
    private bool isRotateCamera = true;
    private float rotateSpeed = 5f;
    /// <summary>
    /// The longest walk home is 23 cells at 0.3 s each; a reset never waits longer than this.
    /// </summary>
    private float maxResetWait = 8f;
    private NetworkView network;
    private static BoardManager instance;

    #endregion

    #region Public Variable

    public GameObject targetIndicator;

    #endregion

    #region Monobehavior Methods

    void Awake()
    {
        instance = this;
        network = GetComponent<NetworkView>();
        // The cells are this object's children named and tagged by their row then their column.
        foreach (Transform cell in transform)
        {
            if (cell.CompareTag(cell.name))
            {
                board[cell.name] = cell.gameObject;
            }
        }
        for (int i = 0; i < players.Length; i++)
        {
            cpuPlayers[players[i]] = false;
        }
    }

    void Update()
    {
        if (isRotateBoard && isRotateCamera)
        {
            transform.RotateAround(transform.position, Vector3.up, rotateSpeed * Time.deltaTime);
        }

        if (isPlayerMoving && !isResetingGame && Input.GetMouseButtonDown(0))
        {
            RaycastHit hit;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
            {
                OnPawnTouch(hit.transform.gameObject);
            }
        }
    }

    #endregion

    #region Public Events

    public void CallHighLightBoardRPC(string pTag, int points)
    {
        if (IstoNetworkManager.Instance.IsNetworkGame)
        {
            network.RPC("HighLightBoard", RPCMode.All, pTag, points);
        }
        else
        {
            HighLightBoard(pTag, points);
        }
    }

    /// <summary>
    /// Marks once each cell that points would take one of the player's pawns to.
    /// </summary>
    [RPC]
    void HighLightBoard(string pTag, int points)
    {
        List<GameObject> markedCells = new List<GameObject>();
        foreach (PawnScript pawn in GetPawns(pTag))
        {
            if (IsPawnInCenter(pawn))
            {
                continue;
            }
            GameObject cell = board["" + GetWalkThrough(pTag)[GetTargetIndex(pawn, points)]];
            if (markedCells.Contains(cell))
            {
                continue;
            }
            markedCells.Add(cell);
            GameObject indicator = Instantiate(targetIndicator, cell.transform.position, cell.transform.rotation) as GameObject;
            indicator.transform.SetParent(cell.transform);
            indicators.Add(indicator);
        }
    }

    public void ResetBoard()
    {
        for (int i = 0; i < indicators.Count; i++)
        {
            if (indicators[i] != null)
            {
                Destroy(indicators[i]);
            }
        }
        indicators.Clear();
    }

    public void IncrementPawnInCenter(string pTag)
    {
        int index = GetPlayerIndex(pTag);
        noOfPawnInCenter[index]++;
        if (noOfPawnInCenter[index] == 4)
        {
            winnerPlayers.Add(IstoNetworkManager.Instance.GetPlayerNameFromTag(pTag));
        }
    }

    public int GetNoOfPawnInCenter(string pTag)
    {
        return noOfPawnInCenter[GetPlayerIndex(pTag)];
    }

    public List<int> GetNoOfPawnInCenterList()
    {
        return noOfPawnInCenter;
    }

    public List<int> GetPlayerNoOfTimeGetCrack()
    {
        return noOfTimeGetCrack;
    }

    public List<string> GetWinnerPlayerList()
    {
        return winnerPlayers;
    }

    public bool GetCracking(string pTag)
    {
        return cracking[GetPlayerIndex(pTag)];
    }

    /// <summary>
    /// Every capture (value true) is counted, even when the player had already captured.
    /// </summary>
    public void SetCracking(string pTag, bool value)
    {
        int index = GetPlayerIndex(pTag);
        cracking[index] = value;
        if (value)
        {
            noOfTimeGetCrack[index]++;
        }
    }

    /// <summary>
    /// Clears the centre and capture counts, the capture flags and the winners; the CPU seats stay.
    /// </summary>
    public void ResetIntializingStastic()
    {
        for (int i = 0; i < players.Length; i++)
        {
            noOfPawnInCenter[i] = 0;
            noOfTimeGetCrack[i] = 0;
            cracking[i] = false;
        }
        winnerPlayers.Clear();
    }

    public Dictionary<string, bool> GetCPUPlayerDictionary()
    {
        return cpuPlayers;
    }

    public void CallResetPlayerPawnRPC(string pTag)
    {
        if (IstoNetworkManager.Instance.IsNetworkGame)
        {
            network.RPC("ResetPlayerPawn", RPCMode.All, pTag);
        }
        else
        {
            ResetPlayerPawn(pTag);
        }
    }

    [RPC]
    void ResetPlayerPawn(string pTag)
    {
        StartCoroutine(SendPlayerPawnHome(pTag));
    }

    public void CallResetGameRPC()
    {
        ResetGame();
    }

    public void CallGameOverRPC()
    {
        if (IstoNetworkManager.Instance.IsNetworkGame)
        {
            network.RPC("ResetGame", RPCMode.AllBuffered);
        }
        else
        {
            ResetGame();
        }
    }

    [RPC]
    void ResetGame()
    {
        StopAllCoroutines();
        StartCoroutine(RestartGame());
    }

    public void CallRemovePlayerFromBoardRPC(string pTag)
    {
        if (IstoNetworkManager.Instance.IsNetworkGame)
        {
            network.RPC("RemovePlayerFromBoard", RPCMode.AllBuffered, pTag);
        }
        else
        {
            RemovePlayerFromBoard(pTag);
        }
    }

    [RPC]
    public void RemovePlayerFromBoard(string pTag)
    {
        foreach (PawnScript pawn in GetPawns(pTag))
        {
            Destroy(pawn.gameObject);
        }
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Only this device's human player may move, only their own pawns, and not one in the centre.
    /// </summary>
    private void OnPawnTouch(GameObject touched)
    {
        PawnScript pawn = touched.GetComponent<PawnScript>();
        string currentTag = RoundManager.Instance.GetCurrentPlayerTag;
        if (pawn == null || RoundManager.Instance.MyPlayerTag != currentTag || cpuPlayers[currentTag])
        {
            return;
        }
        if (!pawn.CompareTag(currentTag) || IsPawnInCenter(pawn))
        {
            return;
        }
        isPlayerMoving = false;
        pawn.MoveToStep(RoundManager.Instance.Points);
    }

    /// <summary>
    /// Walks PawnScript.Move's loop without moving: past the end it turns back to index 16, and
    /// without a capture it wraps to the start after index 15.
    /// </summary>
    private int GetTargetIndex(PawnScript pawn, int points)
    {
        int[] walkThrough = GetWalkThrough(pawn.tag);
        bool isCrack = GetCracking(pawn.tag);
        int targetIndex = pawn.cellIndex + points;
        int innerWrongMoveIndex = 16, outerWrongMoveIndex = 0;
        int movingIndex = 0;
        for (int i = pawn.cellIndex; i < targetIndex; i++)
        {
            if (targetIndex >= walkThrough.Length && i >= (walkThrough.Length - 2))
            {
                movingIndex = innerWrongMoveIndex++;
            }
            else if (i >= 15 && !isCrack)
            {
                movingIndex = outerWrongMoveIndex++;
            }
            else
            {
                movingIndex = i + 1;
            }
        }
        return movingIndex;
    }

    /// <summary>
    /// Walks home the player's pawns (every pawn when pTag is null) that are not in the centre, or
    /// all of them on a restart, and waits until they stand on their start cells.
    /// </summary>
    private IEnumerator WalkPawnsHome(string pTag, bool isWithCenter)
    {
        List<PawnScript> pawns = new List<PawnScript>();
        for (int i = 0; i < players.Length; i++)
        {
            if (pTag == null || pTag == players[i])
            {
                pawns.AddRange(GetPawns(players[i]));
            }
        }
        for (int i = 0; i < pawns.Count; i++)
        {
            if (isWithCenter || !IsPawnInCenter(pawns[i]))
            {
                pawns[i].GetComponent<MeshRenderer>().enabled = true;
                pawns[i].ReturnToHomeGameOver();
            }
        }
        float waited = 0f;
        while (waited < maxResetWait && !IsPawnsAtHome(pawns, isWithCenter))
        {
            yield return new WaitForSeconds(0.1f);
            waited += 0.1f;
        }
        yield return null;
    }

    private bool IsPawnsAtHome(List<PawnScript> pawns, bool isWithCenter)
    {
        for (int i = 0; i < pawns.Count; i++)
        {
            if (pawns[i] == null || (!isWithCenter && IsPawnInCenter(pawns[i])))
            {
                continue;
            }
            if (pawns[i].transform.parent != board["" + GetWalkThrough(pawns[i].tag)[0]].transform)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// A third 4 or 8 in a row: the pawns walk home, the capture is lost, the marks are made again
    /// for the points thrown, and a CPU seat then moves by itself.
    /// </summary>
    private IEnumerator SendPlayerPawnHome(string pTag)
    {
        isResetingGame = true;
        ResetBoard();
        SetCracking(pTag, false);
        yield return StartCoroutine(WalkPawnsHome(pTag, false));
        isResetingGame = false;
        HighLightBoard(pTag, RoundManager.Instance.Points);
        if (IstoNetworkManager.Instance.IsCPUGame && cpuPlayers[pTag])
        {
            ArtificialInteligencManager.Instance.FindWhichPlayerToMove(pTag);
        }
    }

    /// <summary>
    /// Every pawn walks home, the statistics are cleared and the turn goes back to player one.
    /// </summary>
    private IEnumerator RestartGame()
    {
        isResetingGame = true;
        isPlayerMoving = false;
        CowrieManager.Instance.DestroyCowries();
        for (int i = 0; i < players.Length; i++)
        {
            GetPawns(players[i]).ForEach(pawn => pawn.StopAllCoroutines());
        }
        ResetBoard();
        ResetIntializingStastic();
        yield return StartCoroutine(WalkPawnsHome(null, true));
        // Counted after the walk, when a cowrie settling in the frame of the restart is gone too.
        CowrieManager.Instance.SpinCompleted = 0;
        isResetingGame = false;
        if (!IstoNetworkManager.Instance.IsNetworkGame)
        {
            RoundManager.Instance.MyPlayerTag = players[0];
        }
        // Switched off at once so the panel opens afresh for player one.
        UiManager.Instance.spinPanel.SetActive(false);
        RoundManager.Instance.SetPointer(0);
        // Every peer runs the restart, so each sets its own title.
        LogPanelUiManager.Instance.SetLogTitleRPC(IstoNetworkManager.Instance.GetPlayerList[0] + "'s Tern..");
    }

    private List<PawnScript> GetPawns(string pTag)
    {
        List<PawnScript> pawns = new List<PawnScript>();
        GameObject[] objectWithTag = GameObject.FindGameObjectsWithTag(pTag);
        for (int i = 0; i < objectWithTag.Length; i++)
        {
            PawnScript pawn = objectWithTag[i].GetComponent<PawnScript>();
            if (pawn != null)
            {
                pawns.Add(pawn);
            }
        }
        return pawns;
    }

    private bool IsPawnInCenter(PawnScript pawn)
    {
        return pawn.cellIndex == GetWalkThrough(pawn.tag).Length - 1;
    }

    private int[] GetWalkThrough(string pTag)
    {
        return new int[][] { playerOneWalkThrough, playerTwoWalkThrough, playerThreeWalkThrough, playerFourWalkThrough }[GetPlayerIndex(pTag)];
    }

    private int GetPlayerIndex(string pTag)
    {
        return System.Array.IndexOf(players, pTag);
    }

    #endregion

    #region Public Variables

    public static BoardManager Instance
    {
        get
        {
            return instance;
        }
    }

    public Dictionary<string, GameObject> GetBoard
    {
        get
        {
            return board;
        }
    }

    public int[] GetPlayerOneWalkThrough
    {
        get
        {
            return playerOneWalkThrough;
        }
    }

    public int[] GetPlayerTwoWalkThrough
    {
        get
        {
            return playerTwoWalkThrough;
        }
    }

    public int[] GetPlayerThreeWalkThrough
    {
        get
        {
            return playerThreeWalkThrough;
        }
    }

    public int[] GetPlayerFourWalkThrough
    {
        get
        {
            return playerFourWalkThrough;
        }
    }

    public bool IsPlayerMoving
    {
        get
        {
            return isPlayerMoving;
        }
        set
        {
            isPlayerMoving = value;
        }
    }

    public bool IsResetingGame
    {
        get
        {
            return isResetingGame;
        }
        set
        {
            isResetingGame = value;
        }
    }

    public bool IsRotateBoard
    {
        get
        {
            return isRotateBoard;
        }
        set
        {
            isRotateBoard = value;
        }
    }

    public bool IsRotateCamera
    {
        get
        {
            return isRotateCamera;
        }
        set
        {
            isRotateCamera = value;
        }
    }

    #endregion

}
