/*
 * Shows the how-to-play panel. It increments its ParseDataManager count and pauses time after 1
 * second, resuming when hidden or on back.
 */
using UnityEngine;
using System.Collections;

public class HowToPlayScript : MonoBehaviour {

	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}

	void OnEnable () {
		ParseDataManager.Instance.IncrementColumnValue (
			ParseDataManager.ISTO_TABLE.HowToPlayPanel
		);
		StartCoroutine (StopGame (1f));
	}

	void OnDisable () {
		if (Time.timeScale == 0f) {
			Time.timeScale = 1f;
		}
	}

	public void OnBackButtonClick () {
		if (Time.timeScale == 0f) {
			Time.timeScale = 1f;
		}
		Debug.Log ("back Button");
		AudioManager.Instance.PlayAudioClip ("back");
		UiManager.Instance.IsEnableHowToPlayPanel = false;

		// Going back from the start-up flow reopens the start-up panel; going back from gameplay
		// only clears the flag GamePlayUiManager set.
		if (!UiManager.Instance.IsEnableFromGamePlay) {
			UiManager.Instance.IsEnableStartUpPanel = true;
		} else {
			UiManager.Instance.IsEnableFromGamePlay = false;
		}
	}

	IEnumerator StopGame (float t) {
		yield return new WaitForSeconds (t);
		if (Time.timeScale == 1f) {
			Time.timeScale = 0f;
		}
	}

}
