/*
 * Handles the in-game toolbar buttons: each plays a click, then toggles a panel, camera or setting
 * held by UiManager, BoardManager or this script. In a network game, leaving or going home first
 * marks this player as gone and removes them from the board. It then passes the turn if it was
 * theirs and disconnects.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayUiManager : MonoBehaviour {

	private bool isLogPanelOpen = false;
	private bool is3DCamera = false;
	private Animator logPanelAnimator;
	public GameObject centerCamera;
	public GameObject [] playerCameras;
	public GameObject lockRotationButton;
	public Sprite [] lockRotationSprites;
	public GameObject logPanel;
	public GameObject settingButton;
	public Sprite [] settingButtonSprites;

	void Start () {

		// Sets the lock icon from BoardManager's current rotation flag so it is right before any
		// click.
		SetLockRotationButtonStatus ();
		logPanelAnimator = logPanel.GetComponent<Animator> ();
	}

	void Update () {

	
	}

	public void OnResetGameButtonClick () {

		if (IstoNetworkManager.Instance.IsNetworkGame) {
			BoardManager.Instance.CallGameOverRPC ();
		} else {
			BoardManager.Instance.CallResetGameRPC ();
		}
	}

	public void OnLeaveGameButtonClick () {
		AudioManager.Instance.PlayAudioClip ("click");
		if (IstoNetworkManager.Instance.IsNetworkGame) {
			RoundManager.Instance.CallSetPlayerLeaveGameRPC (RoundManager.Instance.MyPlayerTag);
			BoardManager.Instance.CallRemovePlayerFromBoardRPC (RoundManager.Instance.MyPlayerTag);

			// If the leaving player holds the turn, the pointer moves on by one so the game does
			// not wait on them.
			if (RoundManager.Instance.GetCurrentPlayerTag == RoundManager.Instance.MyPlayerTag) {
				RoundManager.Instance.MovePointer (1);
			}
			Network.Disconnect ();
		}
		
		Application.Quit ();
	}

	public void OnHomeButtonClick () {

		AudioManager.Instance.PlayAudioClip ("click");
		if (IstoNetworkManager.Instance.IsNetworkGame) {
			RoundManager.Instance.CallSetPlayerLeaveGameRPC (RoundManager.Instance.MyPlayerTag);
			BoardManager.Instance.CallRemovePlayerFromBoardRPC (RoundManager.Instance.MyPlayerTag);

			if (RoundManager.Instance.GetCurrentPlayerTag == RoundManager.Instance.MyPlayerTag) {
				RoundManager.Instance.MovePointer (1);
			}

			UiManager.Instance.IsEnableStartUpPanel = true;
			Network.Disconnect ();
		} else {
			// A local game goes home by reloading the current scene.
			Application.LoadLevel(Application.loadedLevel);

		}

	}

	public void OnGameStatusButtonClick () {
		AudioManager.Instance.PlayAudioClip ("click");
		UiManager.Instance.IsEnableStatusPanel = true;
	}

	public void OnSettingButtonClick () {
		AudioManager.Instance.PlayAudioClip ("click");
		Image img = settingButton.GetComponent<Image> ();

		// The sprite is chosen from the state before the toggle below: an open panel about to
		// close gets sprite 0, a closed one gets sprite 1.
		if (UiManager.Instance.IsEnableSettingPanel) {
			img.sprite = settingButtonSprites[0];
		} else {
			img.sprite  = settingButtonSprites[1];
		}

		UiManager.Instance.IsEnableSettingPanel = !UiManager.Instance.IsEnableSettingPanel;
	}

	public void OnLockRotationButtonClick () {
		AudioManager.Instance.PlayAudioClip ("click");
		BoardManager.Instance.IsRotateCamera = !BoardManager.Instance.IsRotateCamera;
		SetLockRotationButtonStatus ();
	}

	private void SetLockRotationButtonStatus () {
		Image img = lockRotationButton.GetComponent<Image> ();

		// Sprite 0 means the camera rotates; sprite 1 means it is locked.
		if (BoardManager.Instance.IsRotateCamera) {
			img.sprite = lockRotationSprites [0];
		} else {
			img.sprite = lockRotationSprites [1];
		}
	}

	public void OnLogPanelButtonClick () {
		AudioManager.Instance.PlayAudioClip ("click");
		// The open state is tracked here, not read from the animator, so it starts closed and
		// flips on every click.
		isLogPanelOpen = !isLogPanelOpen;
		if (isLogPanelOpen) {
			logPanelAnimator.SetTrigger ("show");
		} else {
			logPanelAnimator.SetTrigger ("hide");
		}
	}

	public void On2DCameraButtonClick () {
		AudioManager.Instance.PlayAudioClip ("click");

		// is3DCamera true means the centre camera is on; network games swap it with the seat
		// camera for MyPlayerTag, while local games always use camera 0.
		if (is3DCamera) {
			is3DCamera = false;
			centerCamera.SetActive(false);
			if (IstoNetworkManager.Instance.IsNetworkGame) {
				IsEnablePlayerCamera(true);
			} else {
				playerCameras[0].SetActive(true);
			}

		} else {
			is3DCamera = true;
			if (IstoNetworkManager.Instance.IsNetworkGame) {
				IsEnablePlayerCamera(false);
			} else {
				playerCameras[0].SetActive(false);
			}
			centerCamera.SetActive(true);
		}
	}

	public void OnHelpButtonClick () {

		AudioManager.Instance.PlayAudioClip ("click");
		// Set before opening the how-to panel so its back button returns to gameplay instead of
		// the start-up panel.
		UiManager.Instance.IsEnableFromGamePlay = true;
		UiManager.Instance.IsEnableHowToPlayPanel = true;
	}

	public void IsEnablePlayerCamera (bool flag) {
		// playerOne to playerFour map to cameras 0 to 3; any other tag changes nothing.
		if (RoundManager.Instance.MyPlayerTag == "playerOne") {
			playerCameras [0].SetActive (flag);

		} else if (RoundManager.Instance.MyPlayerTag == "playerTwo") {
			playerCameras [1].SetActive (flag);
		} else if (RoundManager.Instance.MyPlayerTag == "playerThree") {
			playerCameras [2].SetActive (flag);
		} else if (RoundManager.Instance.MyPlayerTag == "playerFour") {
			playerCameras [3].SetActive (flag);
		}
	}
}
