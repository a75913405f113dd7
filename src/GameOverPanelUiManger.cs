/*
 * Shows the end-of-game panel and names the first winner. On enable it counts the view, plays a
 * rewarded video, and shows the restart button only to the server or a local player. Time is
 * paused after 2 seconds, and the restart and statistics buttons resume it first.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameOverPanelUiManger : MonoBehaviour {

	public Text infoText;
	public GameObject restartButton;
	public GameObject blackBackGroundImage;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnEnable () {

		ParseDataManager.Instance.IncrementColumnValue (
			ParseDataManager.ISTO_TABLE.GameOverPanel
		);
		ChartboostAdsManager.Instance.ShowRewardedVideo ();
		blackBackGroundImage.SetActive (true);


		if (IstoNetworkManager.Instance.IsNetworkGame) {
			if (Network.isServer) {
				// GetWinnerPlayerList must hold at least one entry here.
				infoText.text = BoardManager.Instance.GetWinnerPlayerList()[0] + " Win the game please press restart...";
				restartButton.SetActive(true);
			} else {
				infoText.text = BoardManager.Instance.GetWinnerPlayerList()[0] + " Win the game please wait for server to restart game....";
				restartButton.SetActive(false);
			}
		} else {
			infoText.text = BoardManager.Instance.GetWinnerPlayerList()[0] + " Win the game please press restart...";
			restartButton.SetActive(true);
		}

		StartCoroutine (StopGame (2f));
	}

	void OnDisable () {

		// Hiding the panel undoes the pause that StopGame sets.
		if (Time.timeScale == 0f) {
			Time.timeScale = 1f;
		}
		blackBackGroundImage.SetActive (false);
	}

	public void OnRestartButtonClik () {

		if (Time.timeScale == 0f) {
			Time.timeScale = 1f;
		}

		AudioManager.Instance.PlayAudioClip ("click");
		// A network game goes through the game-over RPC, while a local one resets the board; both
		// then close this panel through RoundManager.
		if (IstoNetworkManager.Instance.IsNetworkGame) {
			BoardManager.Instance.CallGameOverRPC ();
		} else {
			BoardManager.Instance.CallResetGameRPC ();
		}
		
		RoundManager.Instance.CallDeactiveGameOverPanelRPC ();
	}

	public void OnStatisticsButtonClick () {
		
		if (Time.timeScale == 0f) {
			Time.timeScale = 1f;
		}

		AudioManager.Instance.PlayAudioClip ("click");
		UiManager.Instance.IsEnableStatusPanel = true;
	}

	IEnumerator StopGame (float t) {

		yield return new WaitForSeconds (t);
		AudioManager.Instance.StopAudio ();
		// Only a game running at normal speed is paused, so a timeScale set to some other value is
		// left alone.
		if (Time.timeScale == 1f) {
			Time.timeScale = 0f;
		}
	}
}
