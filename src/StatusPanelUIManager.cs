/*
 * Fills the game status panel from BoardManager and IstoNetworkManager with each player's crack
 * count and points, pawns in the centre, and the winner list. Each time the panel opens it counts
 * the opening, asks Chartboost for a rewarded video, refreshes the numbers and, 1.5 seconds later,
 * pauses the game by setting Time.timeScale to 0. The close button restores the time scale.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class StatusPanelUIManager : MonoBehaviour {
	
	public Text[] crackingPlayerName;
	public Text[] crackingNoOfTimes;
	public Text[] crackingPoints;

	public Text[] pawnInCenterPlayerName;
	public Text[] pawnInCenterNoOfPawn;

	public Text[] winnerPlayerNames;


	private BoardManager boardManager;

	private IstoNetworkManager networkManager;
	// Use this for initialization
	void Start () {
		boardManager=BoardManager.Instance;
	
		networkManager=IstoNetworkManager.Instance;
	
		PrepareStastics();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnEnable(){
		ParseDataManager.Instance.IncrementColumnValue(ParseDataManager.ISTO_TABLE.GameStatusPanel);
		ChartboostAdsManager.Instance.ShowRewardedVideo();
		
		// Both references are set in Start, so on the first enable, which comes before Start, this
		// is skipped and Start fills the panel instead.
		if(boardManager!=null && networkManager!=null){
			PrepareStastics();
		}
		StartCoroutine(StopGame(1.5f));
	}

	private void PrepareStastics(){

		// Indices run from 0 through NumberOfPlayer inclusive, so each Text array and each list
		// must hold NumberOfPlayer + 1 entries.
		for(int i=0;i<=networkManager.NumberOfPlayer;i++){
			crackingPlayerName[i].text=networkManager.GetPlayerList[i];
			pawnInCenterPlayerName[i].text=networkManager.GetPlayerList[i];
		}

		List<int> tempPawnInCenter=boardManager.GetNoOfPawnInCenterList();
		for(int i=0;i<=networkManager.NumberOfPlayer;i++){
			pawnInCenterNoOfPawn[i].text=string.Empty+tempPawnInCenter[i];
		}

		List<int> tempNoOfTimeGetCrack=boardManager.GetPlayerNoOfTimeGetCrack();
		for(int i=0;i<=networkManager.NumberOfPlayer;i++){
			// Each crack is worth 200 points, so 3 cracks show as "3 x 200" and "600".
			crackingNoOfTimes[i].text=string.Empty+tempNoOfTimeGetCrack[i]+" x 200";
			crackingPoints[i].text=string.Empty+tempNoOfTimeGetCrack[i]*200;
		}


		List<string> tempWinnerList=boardManager.GetWinnerPlayerList();
		// Only as many winner texts as there are winners are written; the others keep their
		// earlier text.
		for(int i=0;i<tempWinnerList.Count;i++){
			winnerPlayerNames[i].text=tempWinnerList[i];
		}
	}




	public void OnCloseButtonClick(){

		Time.timeScale=1;

		// If the game over panel is still shown, the pause is scheduled again 2 seconds after
		// closing.
		if(UiManager.Instance.IsEnableGameOverPanel){
			StartCoroutine(StopGame(2.0f));
		}

		AudioManager.Instance.PlayAudioClip("back");

		UiManager.Instance.IsEnableStatusPanel=false;

	}

	private IEnumerator StopGame(float t){
		// WaitForSeconds uses scaled time, so this wait only ends while the time scale is above
		// zero; the check below leaves any other scale set meanwhile untouched.
		yield return new WaitForSeconds(t);
		if(Time.timeScale==1){
			Time.timeScale=0;
		}
	}
}
