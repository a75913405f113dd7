/*
 * Moves one player's pawn along that player's path of board cells, which BoardManager supplies by
 * tag, and keeps the pawn parented to the cell object it stands on. MoveToStep runs a move locally
 * and, in a network game, sends the same step count to other peers. Both sides walk cell by cell,
 * reparent the pawn, lay out the pawns in the cell and check for captures. A captured pawn walks
 * back to path index 0. Local moves then tell RoundManager how to go on, while remote replays only
 * update the cracking state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PawnScript : MonoBehaviour {

	/// <summary>
	/// Delay before the turn pointer moves; it is 1.5 seconds after reaching cell 33 and 1 second
	/// after a return home, and it is cleared after each wait.
	/// </summary>
	float spinWaitTime=0;
	Dictionary<string,GameObject> board;
	GameObject parentGameObject;
    private NetworkView network;
    /// <summary>
    /// Position along walkTrough rather than a cell name; the board key of the current cell is
    /// walkTrough[cellIndex].
    /// </summary>
    public int cellIndex;
	public int[] walkTrough;
 /// <summary>
 /// Local offsets handed out in order to the pawns sharing a cell, so the first pawn found gets the
 /// first offset; there are sixteen slots.
 /// </summary>
 private Vector3[]pawnPositionInBox={     new Vector3 (0,3.15f,1.1f),
                                new Vector3 (0,3.15f,-1.5f),
                                new Vector3 (3.1f,3.15f,1.1f),
                                new Vector3 (3.1f,3.15f,-1.5f),
                                new Vector3 (-3.1f,3.15f,1.1f),
                                new Vector3 (-3.1f,3.15f,-1.5f),
                                new Vector3 (0,3.15f,4f),
                                new Vector3 (0,3.15f,-4f),
                                new Vector3 (3.1f,3.15f,4f),
                                new Vector3 (3.1f,3.15f,-4f),
                                new Vector3 (-3.1f,3.15f,4f),
                                new Vector3 (-3.1f,3.15f,-4f),
                                new Vector3 (3.1f,3.15f,4f),
                                new Vector3 (3.1f,3.15f,-4f),
                                new Vector3 (-3.1f,3.15f,4f),
                                new Vector3 (-3.1f,3.15f,-4f)

};
    // Use this for initialization
	void Start () {
        network = GetComponent<NetworkView>();
		// The board maps cell name strings to cell objects, which is why lookups build their keys
		// as "" plus an int.
		board = BoardManager.Instance.GetBoard;

        gameObject.transform.position = new Vector3(0, 0, 0);

	    // The pawn's tag picks which of the four paths it follows.
	    if(gameObject.tag=="playerOne") {
		    walkTrough=BoardManager.Instance.GetPlayerOneWalkThrough;
	    }

	    else if(gameObject.tag=="playerTwo") {
		   walkTrough=BoardManager.Instance.GetPlayerTwoWalkThrough;
	    }
	    else if(gameObject.tag=="playerThree") {
		    walkTrough=BoardManager.Instance.GetPlayerThreeWalkThrough;
	    }
	    else if(gameObject.tag=="playerFour") {
		    walkTrough=BoardManager.Instance.GetPlayerFourWalkThrough;
	    }

		// Places the pawn under the cell at its starting path index and lays out the pawns there.
		parentGameObject=board[""+walkTrough[cellIndex]];
		gameObject.transform.SetParent(null);
		gameObject.transform.SetParent(parentGameObject.transform);
		StartCoroutine(AdjustChildPositionInbox());
    	}
	void IsPawnInCenterHouse(string pTag){
		// Reaching the cell tagged 33 counts the pawn in BoardManager, hides its mesh, plays the
		// particle and lengthens the next pointer wait.
		if(parentGameObject.tag=="33"){

            spinWaitTime = 1.5f;
			BoardManager.Instance.IncrementPawnInCenter(pTag);
			gameObject.GetComponent<MeshRenderer>().enabled=false;
            ParticleManager.Instance.CenterHouseParticle();
		}
	}

	IEnumerator AdjustChildPositionInbox(){

		// GetComponentsInChildren returns the cell itself first and then its descendants, so the
		// loop starts at 1; target indicators are skipped so they take no slot.
		Transform[] childs = parentGameObject.GetComponentsInChildren<Transform>(); // Get the reference to all child
		List<Transform>pawns=new List<Transform>();
		for (int i = 1; i < childs.Length; i++){
					if(childs[i].tag!="targetIndicator"){
			             pawns.Add(childs[i]);
		}
	}
        for (int i = 0; i < pawns.Count; i++){
            pawns[i].localPosition = pawnPositionInBox[i];
		}

		string boxName=parentGameObject.name;

		// On cells 13, 31, 35 and 53 the pawn is turned to face cell 33.
		if(boxName=="13"){
			transform.LookAt(board["33"].transform.position);
		}else if(boxName=="31"){
			transform.LookAt(board["33"].transform.position);
		}else if( boxName=="35"){
			transform.LookAt(board["33"].transform.position);
		}else if(boxName=="53"){
			transform.LookAt(board["33"].transform.position);
		}

		// Runs after the layout, so the center check uses the cell this pawn was just placed on.
		IsPawnInCenterHouse(gameObject.tag);
		yield return 0;
	}

	void IsPlayerLossCrack(string pTag){

		string currentPlayerTag=pTag;
		GameObject _gameObject=null;
		// Looks up the first cell of the given player's path, where pawns that were sent home
		// stand.
		if(currentPlayerTag=="playerOne") 		{	_gameObject=board[""+BoardManager.Instance.GetPlayerOneWalkThrough[0]];}
		else if(currentPlayerTag=="playerTwo") 	{	_gameObject=board[""+BoardManager.Instance.GetPlayerTwoWalkThrough[0]];}
		else if(currentPlayerTag=="playerThree") 	{	_gameObject=board[""+BoardManager.Instance.GetPlayerThreeWalkThrough[0]];}
		else if(currentPlayerTag=="playerFour") 	{	_gameObject=board[""+BoardManager.Instance.GetPlayerFourWalkThrough[0]];}

		
		Transform[] childs = _gameObject.GetComponentsInChildren<Transform>(); // Get the reference to all child
		int count = 0;
		for (int i = 1; i < childs.Length; i++){
			if(childs[i].gameObject.CompareTag(currentPlayerTag)){
				count++;
			}
		}
		// With four or more of that player's pawns on the start cell, cracking is cleared; the log
		// is written only if it was set, and in a network game only on the peer whose own tag this
		// is.
		if(count >= 4){
			if(BoardManager.Instance.GetCracking(currentPlayerTag)){
                if (IstoNetworkManager.Instance.IsNetworkGame) {
                    if (currentPlayerTag == RoundManager.Instance.MyPlayerTag) {
                        LogPanelUiManager.Instance.SetLog(IstoNetworkManager.Instance.GetPlayerNameFromTag(currentPlayerTag)+"-LOSSCRACK");
                    }
                }else {
                    LogPanelUiManager.Instance.SetLog(IstoNetworkManager.Instance.GetPlayerNameFromTag(currentPlayerTag) + "-LOSSCRACK");
                }
            }
			BoardManager.Instance.SetCracking(currentPlayerTag,false);
		}
	}

	bool IsOtherPlayersPawn(){
        bool isSomePlayerPawn = false;
        Transform[] childs = parentGameObject.GetComponentsInChildren<Transform>(); // Get the reference to all child
        // The break means only the first pawn with another tag is sent home, and nothing is
        // captured on cells 33, 13, 53, 31 and 35.
        for (int i = 1; i < childs.Length; i++) {
			if(gameObject.tag!=childs[i].gameObject.tag && !IsHome() && childs[i].gameObject.tag!="targetIndicator"){
				childs[i].gameObject.GetComponent<PawnScript>().ReturnToHome();

				// cellIndex above 15 plays the marvellous toast and sound, and lower positions
				// play the revenge ones.
				if(cellIndex>15){
					UiManager.Instance.ShowToast("marvellous");
					AudioManager.Instance.PlayAudioClip("marvelous");
				}else{
					UiManager.Instance.ShowToast("revenge");
					AudioManager.Instance.PlayAudioClip("revenge");
				}
				isSomePlayerPawn= true;
				break;
			}
		}
		return isSomePlayerPawn;
	}
    bool IsHome() {
		if(parentGameObject.tag=="33" || parentGameObject.tag=="13" || parentGameObject.tag=="53" || parentGameObject.tag=="31" || parentGameObject.tag=="35"){
		   return true;
		}
		return false;
	} 
    public void MoveToStep(int step) {
        StartCoroutine(Move(step));
        // OthersBuffered sends the step to every other peer and keeps the call buffered, so peers
        // that connect later replay it too.
        if (IstoNetworkManager.Instance.IsNetworkGame)
            network.RPC("MoveToStepRPC", RPCMode.OthersBuffered, new object[] { step });
    }
    [RPC]
    public void MoveToStepRPC(int step){
        // Remote peers replay the walk with MoveRemotePawn, which leaves turn counting and pointer
        // movement to the peer that made the move.
        StartCoroutine(MoveRemotePawn(step));
    }

    public void ReturnToHome() {
               StartCoroutine(MoveToHome());
        // The log lines appear on the owning peer in a network game, or always when the game is
        // not networked.
        if (network.isMine&&IstoNetworkManager.Instance.IsNetworkGame) {
            LogPanelUiManager.Instance.SetLog(" Get CRACK..");
            LogPanelUiManager.Instance.SetLog(" Get Again Tern..");
        }else if (!IstoNetworkManager.Instance.IsNetworkGame) {
            LogPanelUiManager.Instance.SetLog(" Get CRACK..");
            LogPanelUiManager.Instance.SetLog(" Get Again Tern..");
        }
          
    }
    public void ReturnToHomeGameOver() {
        StartCoroutine(MoveToHomeGameOver());
    }

	IEnumerator CheckPointerMovement(){
		yield return new WaitForSeconds(spinWaitTime);
        spinWaitTime = 0f;
        // A positive TernTimes moves the pointer with 0, otherwise with 1.
        if (RoundManager.Instance.TernTimes > 0) {
            RoundManager.Instance.MovePointer(0);
        }else
            RoundManager.Instance.MovePointer(1);
        
        
	}

	/// <summary>
	/// Walks one cell per step, choosing each next path index; with a step count of 0 the loop does
	/// not run and the pawn ends at index 0.
	/// </summary>
	IEnumerator Move(int noOfBoxMove){
		int currentCellIndex=cellIndex;
		cellIndex+=noOfBoxMove;
        // Cracking is read for RoundManager's current player tag, not for this pawn's tag.
        bool isCrack = BoardManager.Instance.GetCracking(RoundManager.Instance.GetCurrentPlayerTag);
        int innerWrongMoveIndex = 16, outerWrongMoveIndex = 0;
        int movingIndex = 0;
		for(int i=currentCellIndex;i<cellIndex;i++){
            // When the target is at or past the path end, steps from Length - 2 onward go to
            // indices 16, 17 and on; on a 24-entry path, 4 steps from 21 go to 22, 16, 17 and 18.
            if (cellIndex >= walkTrough.Length && i >= (walkTrough.Length - 2)) {
                movingIndex = innerWrongMoveIndex;
                innerWrongMoveIndex++;
                yield return StartCoroutine(MovingCoroutine(gameObject.transform.position,board[""+walkTrough[movingIndex]].transform.position, 0.5f));
            } else if (i >= 15 && !isCrack) {
				movingIndex=outerWrongMoveIndex;
                outerWrongMoveIndex++;
                yield return StartCoroutine(MovingCoroutine(gameObject.transform.position, board["" + walkTrough[movingIndex]].transform.position, 0.5f));
			}else{
				movingIndex=i+1;
                yield return StartCoroutine(MovingCoroutine(gameObject.transform.position, board["" + walkTrough[movingIndex]].transform.position, 0.5f));
			}
		}

		parentGameObject=board[""+walkTrough[movingIndex]];
		gameObject.transform.SetParent(null);
		gameObject.transform.SetParent(parentGameObject.transform);
		// The name and cellIndex take the last chosen index, which replaces the overshoot added
		// above.
		gameObject.name=""+movingIndex;
		cellIndex=movingIndex;
		yield return StartCoroutine(AdjustChildPositionInbox());

        // A capture sets cracking for the current player and grants another turn instead of moving
        // the pointer; ResetBoard runs in both cases.
        if (IsOtherPlayersPawn()) {
            BoardManager.Instance.SetCracking(RoundManager.Instance.GetCurrentPlayerTag, true);
            RoundManager.Instance.TernTimes++;
        } else {
            yield return StartCoroutine(CheckPointerMovement());
        }
        BoardManager.Instance.ResetBoard();
	}

    IEnumerator MoveRemotePawn(int noOfBoxMove) {
        int currentCellIndex = cellIndex;
        cellIndex += noOfBoxMove;
        bool isCrack = BoardManager.Instance.GetCracking(RoundManager.Instance.GetCurrentPlayerTag);
        int innerWrongMoveIndex = 16, outerWrongMoveIndex = 0;
        int movingIndex = 0;
        for (int i = currentCellIndex; i < cellIndex; i++) {
            if (cellIndex >= walkTrough.Length && i >= (walkTrough.Length - 2)) {
                movingIndex = innerWrongMoveIndex;
                innerWrongMoveIndex++;
                yield return StartCoroutine(MovingCoroutine(gameObject.transform.position, board["" + walkTrough[movingIndex]].transform.position, 0.5f));
            } else if (i >= 15 && !isCrack) {
                movingIndex = outerWrongMoveIndex;
                outerWrongMoveIndex++;
                yield return StartCoroutine(MovingCoroutine(gameObject.transform.position, board["" + walkTrough[movingIndex]].transform.position, 0.5f));
            } else {
                movingIndex = i + 1;
                yield return StartCoroutine(MovingCoroutine(gameObject.transform.position, board["" + walkTrough[movingIndex]].transform.position, 0.5f));
            }
        }

        parentGameObject = board["" + walkTrough[movingIndex]];
        gameObject.transform.SetParent(null);
        gameObject.transform.SetParent(parentGameObject.transform);
        gameObject.name = "" + movingIndex;
        cellIndex = movingIndex;
        yield return StartCoroutine(AdjustChildPositionInbox());
        if (IsOtherPlayersPawn()) {
            BoardManager.Instance.SetCracking(RoundManager.Instance.GetCurrentPlayerTag, true);
        }
        BoardManager.Instance.ResetBoard();
    }

	IEnumerator MoveToHome(){
		CowrieManager.Instance.SpinCompleted=0;
		int currentCellIndex=cellIndex;
        // Index and name go to 0 first; the pawn then walks back through each earlier path cell at
        // 0.3 seconds per cell, so from index 5 it visits 4, 3, 2, 1 and 0.
        cellIndex = 0;
        gameObject.name = "" + cellIndex;

		for(int i=currentCellIndex;i>=0;i--){
			if(i==0)
				break;
			
			yield return StartCoroutine(MovingCoroutine(gameObject.transform.position,board[""+walkTrough[i-1]].transform.position,0.3f));
		}

		parentGameObject=board[""+walkTrough[cellIndex]];
		gameObject.transform.SetParent(null);
		gameObject.transform.SetParent(parentGameObject.transform);
		yield return StartCoroutine(AdjustChildPositionInbox());

        // Only the peer whose player is current moves the pointer, with no delay while the game is
        // resetting and one second otherwise.
        if (RoundManager.Instance.GetCurrentPlayerTag == RoundManager.Instance.MyPlayerTag) {
            if (BoardManager.Instance.IsResetingGame) {
                spinWaitTime = 0f;
            } else
                spinWaitTime = 1f;
            yield return StartCoroutine(CheckPointerMovement());
        }
		// Runs after the pawn is reparented to the start cell, so the count includes this pawn.
		IsPlayerLossCrack(gameObject.tag);
	}

    /// <summary>
    /// Same walk home as MoveToHome but with no pointer movement and no crack check, for
    /// ReturnToHomeGameOver.
    /// </summary>
    IEnumerator MoveToHomeGameOver() {
        CowrieManager.Instance.SpinCompleted = 0;
        int currentCellIndex = cellIndex;
        cellIndex = 0;
        gameObject.name = "" + cellIndex;

        for (int i = currentCellIndex; i >= 0; i--) {
            if (i == 0){
                break;
            }

            yield return StartCoroutine(MovingCoroutine(gameObject.transform.position, board["" + walkTrough[i - 1]].transform.position, 0.3f));
        }

        parentGameObject = board["" + walkTrough[cellIndex]];
        gameObject.transform.SetParent(null);
        gameObject.transform.SetParent(parentGameObject.transform);
        yield return StartCoroutine(AdjustChildPositionInbox());

    }

	IEnumerator MovingCoroutine(Vector3 from,Vector3 to,float t){

		// Both ends are flattened to y 0.1 so the pawn moves and turns in the horizontal plane.
		from.y=0.1f;
		to.y=0.1f;
		Vector3 _direction = (to - from).normalized;
		
		//create the rotation we need to be in to look at the target
		Quaternion _lookRotation = Quaternion.LookRotation(_direction);
		Quaternion _currentRotation=gameObject.transform.rotation;
		// i grows by deltaTime / t each frame, so a move lasts about t seconds; with t = 0.5 at 60
		// frames a second that is 30 frames. Lerp clamps i above 1, so the pawn ends exactly at
		// to.
		float rate = 1.0f/(t);
		float i = 0.0f;
		while (i < 1f) {
			i += (Time.deltaTime) * rate;
			gameObject.transform.position = Vector3.Lerp(from,to, i);
			transform.rotation = Quaternion.Lerp(_currentRotation,_lookRotation,i);
			yield return 0;
		}
		// Keeps only the yaw so no tilt remains after the turn.
		transform.rotation=Quaternion.Euler(0f,transform.rotation.eulerAngles.y,0f);
	}
}
