using UnityEngine;

public class StartUpUiManager : MonoBehaviour {

	public GameObject backgroundImage;
	
	void Start () {
		
		BoardManager.Instance.IsRotateBoard=false;
		UiManager.Instance.IsEnableBackgroundImage=true;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnEnable(){
		
		backgroundImage.SetActive(true);
		// Unlike in Start, BoardManager.Instance is checked for null here, since on the first
		// enable OnEnable runs before Start.
		if(BoardManager.Instance!=null){
			BoardManager.Instance.IsRotateBoard=false;
		}
		GetComponent<Animator>().SetTrigger("show");
	}
	
	/// <summary>
	/// The background image follows this panel's active state: it is shown on enable and hidden on
	/// disable.
	/// </summary>
	void OnDisable(){
		backgroundImage.SetActive(false);
	}
	
	public void OnPlaywithNetworkButtonClick(){

		AudioManager.Instance.PlayAudioClip("click");

		string hostName=Network.player.ipAddress;
		if(hostName!="0.0.0.0"){

			IstoNetworkManager.Instance.IsNetworkGame=true;
			IstoNetworkManager.Instance.IsCPUGame=false;
			
			UiManager.Instance.IsEnableStartUpPanel=false;
			UiManager.Instance.IsEnablePlayerNamePanel=true;

			// The leave-player flag and the board statistics are reset before the name panel opens
			// for a new network game.
			RoundManager.Instance.ResetLeavePlayerFlag();

			BoardManager.Instance.ResetIntializingStastic();
		}else{
			IstoNetworkManager.Instance.IsDisconnectServer=false;
			UiManager.Instance.ShowAlert("ISTO","Please connect your device with WiFi.After that you can play in network.");
		}
	}

	public void OnMultiplayerButtonClick(){
		AudioManager.Instance.PlayAudioClip("click");
		
		// Local multiplayer: neither network mode nor CPU mode.
		IstoNetworkManager.Instance.IsNetworkGame=false;
		IstoNetworkManager.Instance.IsCPUGame=false;
		
		UiManager.Instance.IsEnableStartUpPanel=false;
		UiManager.Instance.IsEnableSelectPlayerPanel=true;

	}

	public void OnSinglePlayerButtonClick(){

		AudioManager.Instance.PlayAudioClip("click");

		IstoNetworkManager.Instance.IsNetworkGame=false;
		// Single-player mode, against the CPU.
		IstoNetworkManager.Instance.IsCPUGame=true;

		UiManager.Instance.IsEnableStartUpPanel=false;
		UiManager.Instance.IsEnableSelectCPUPlayerPanel=true;
	}

	public void OnSettingsButtonClick(){
		AudioManager.Instance.PlayAudioClip("click");
		
		// A second click closes the settings panel again; both directions wait 1 second before the
		// final active state is applied.
		UiManager.Instance.IsEnableSettingPanelAtStartUp=!UiManager.Instance.IsEnableSettingPanelAtStartUp;
		// The setter's coroutine runs up to its first yield before returning and hides the
		// background there, so it must be shown again after it; swapping these two lines would
		// leave the background hidden.
		UiManager.Instance.IsEnableBackgroundImage=true;
	}
	
	public void OnMoreAppsButtonClick(){

		ParseDataManager.Instance.IncrementColumnValue(ParseDataManager.ISTO_TABLE.MoreAppsPanel);
		
		AudioManager.Instance.PlayAudioClip("click");
		
		UiManager.Instance.IsEnableStartUpPanel=false;
		UiManager.Instance.IsEnableMoreAppsPanel=true;
		// Closing the start-up panel and opening this one both hide the background inside their
		// setters' coroutines before returning, so the background is re-enabled last.
		UiManager.Instance.IsEnableBackgroundImage=true;
	}
	
	public void OnHowToPlayButtonClick(){
		AudioManager.Instance.PlayAudioClip("click");
		
		UiManager.Instance.IsEnableStartUpPanel=false;
		UiManager.Instance.IsEnableHowToPlayPanel=true;
		UiManager.Instance.IsEnableBackgroundImage=true;
	}
	
	public void OnAboutButtonClick(){

		ParseDataManager.Instance.IncrementColumnValue(ParseDataManager.ISTO_TABLE.AboutUsPanel);

		AudioManager.Instance.PlayAudioClip("click");
		
		UiManager.Instance.IsEnableStartUpPanel=false;
		UiManager.Instance.IsEnableAbotPanel=true;
		UiManager.Instance.IsEnableBackgroundImage=true;
	}
	
	public void OnShopButtonClick(){

		ParseDataManager.Instance.IncrementColumnValue(ParseDataManager.ISTO_TABLE.ShopPanel);

		AudioManager.Instance.PlayAudioClip("click");
		
		UiManager.Instance.IsEnableStartUpPanel=false;
		UiManager.Instance.IsEnableShopPanel=true;
		UiManager.Instance.IsEnableBackgroundImage=true;
	}


}
