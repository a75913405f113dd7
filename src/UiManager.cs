/*
 * Central switchboard for the game's UI panels. Other scripts reach it through the static
 * Instance, set in Awake, and open or close a panel by setting its IsEnable property. Animated
 * panels go through the WaitAndOpen coroutine, which plays the panel's show or hide trigger, sets
 * the shared background image, and applies the final active state after a per-panel delay. The
 * progress panel and background are switched directly. It also shows alerts and toasts, using a
 * sprite popup when one is named after the message.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class UiManager : MonoBehaviour {

	/// <summary>
	/// Set by Awake. Instance is null before any UiManager has woken, and returns the last one to
	/// wake.
	/// </summary>
	private static UiManager instance;

	private bool isEnableFromGamePlay;
	public GameObject spinPanel;
	public GameObject createServerPanel;
	public GameObject joinServerPanel;
	public GameObject startUpPanel;
	public GameObject serverSelectionPanel;
	public GameObject playerListPanel;
	public GameObject joinplayerListPanel;
	public GameObject playerNamePanel;
	public GameObject statusPanel;
	public GameObject gameOverPanel;
	public GameObject selectPlayerPanel;
	public GameObject selectCPUPlayerPanel;
	public GameObject settingPanel;
	public GameObject moreAppsPanel;
	public GameObject backgroundImage;
	public GameObject howToPlayPanel;
	public GameObject aboutUsPanel;
	public GameObject shopPanel;
	public GameObject progressPanel;
	public GameObject settingPanelAtStartUp;

	public GameObject alertPanel;
	public Text alertTitle;
	public Text alertMsg;

	public GameObject toastPanel;
	public Text toastMessage;
	
	public Sprite[] textPopUpSprites;
	public GameObject textPopUpGameObject;
	private Image textPopUpimage;
	/// <summary>
	/// Number of WaitAndOpen requests made for each panel; after its delay, WaitAndOpen compares
	/// this to drop a request that a later one has replaced.
	/// </summary>
	private Dictionary<GameObject,int> panelSwitchCount=new Dictionary<GameObject,int>();
	void Awake(){
		instance=this;
	}
	
	// Use this for initialization
	void Start () {
		// Fetched in Start, so ShowToast must not reach the sprite branch before this has run.
		textPopUpimage=textPopUpGameObject.GetComponent<Image>();		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// The alert panel is activated directly, with no animation or delay.
	/// </summary>
	public void ShowAlert(string title,string message){
		alertPanel.SetActive(true);
		alertTitle.text=title;
		alertMsg.text=message;
	}

	public void ShowToast(string msg){
		int index=-1;
		// Sprite names must match the message exactly. With duplicate names the first one wins,
		// and an empty array falls through to the text toast.
		for(int i=0;i<textPopUpSprites.Length;i++){
			if(textPopUpSprites[i].name==msg){
				index=i;
				break;
			}
		}
		// -1 means no sprite matched, so the plain text toast is shown.
		if(index==-1){
			toastMessage.text=msg;
			toastPanel.SetActive(true);
		}else{
			textPopUpimage.sprite=textPopUpSprites[index];
			// Resizes the image to the chosen sprite's own pixel size, since popup sprites can
			// differ in size.
			textPopUpimage.SetNativeSize();
			textPopUpGameObject.SetActive(true);
		}
	}



	public bool IsEnableFromGamePlay{
		set{
			isEnableFromGamePlay=value;
		}
		get{
			return isEnableFromGamePlay;
		}
	}
	
	/// <summary>
	/// Opening is immediate and shows the background. Closing keeps the panel active for 1 second
	/// while its hide animation plays, then deactivates it.
	/// </summary>
	public bool IsEnableStartUpPanel{
		set{
			if(value){
				StartCoroutine(WaitAndOpen(startUpPanel,value,0.0f,true));
			}else{
				StartCoroutine(WaitAndOpen(startUpPanel,value,1.0f,false));
			}
		}
		get{
			// activeSelf turns true as soon as an animated panel starts opening, and stays true
			// for the whole closing delay.
			return startUpPanel.activeSelf;
		}
	}
	
	/// <summary>
	/// Opening waits 0.1 second and closing none. Neither passes the background flag, so both hide
	/// the background.
	/// </summary>
	public bool IsEnableSpinPanel{
		set{
			if(value){
				StartCoroutine(WaitAndOpen(spinPanel,value,0.1f,false));
			}else{
				StartCoroutine(WaitAndOpen(spinPanel,value,0.0f,false));
			}
		}
		get{
			return spinPanel.activeSelf;
		}
	}
	
	public bool IsEnableServerSelectionPanel{
		set{
			if(value){
				StartCoroutine(WaitAndOpen(serverSelectionPanel,value,0.0f,true));
			}else{
				StartCoroutine(WaitAndOpen(serverSelectionPanel,value,1.0f,false));
			}
		}
		get{
			return serverSelectionPanel.activeSelf;
		}
	}

	public bool IsEnableCreateServerPanel{
		set{
			if(value){
				StartCoroutine(WaitAndOpen(createServerPanel,value,0.0f,true));
			}else{
				StartCoroutine(WaitAndOpen(createServerPanel,value,1.0f,false));
			}
		}
		get{
			return createServerPanel.activeSelf;
		}
	}

	public bool IsEnableJoinServerPanel{
		set{
			if(value){
				StartCoroutine(WaitAndOpen(joinServerPanel,value,0.0f,true));
			}else{
				StartCoroutine(WaitAndOpen(joinServerPanel,value,1.0f,false));
			}
		}
		get{
			return joinServerPanel.activeSelf;
		}
	}
	
	public bool IsEnablePlayerListPanel{
		set{
			if(value){
				StartCoroutine(WaitAndOpen(playerListPanel,value,0.0f,true));
			}else{
				// The player list panels stay active for 3 seconds after the hide trigger before
				// they are deactivated.
				StartCoroutine(WaitAndOpen(playerListPanel,value,3.0f,false));
			}
		}
		get{
			return playerListPanel.activeSelf;
		}
	}
	
	public bool IsEnableJoinPlayerListPanel{
		set{
			if(value){
				StartCoroutine(WaitAndOpen(joinplayerListPanel,value,0.0f,true));
			}else{
				StartCoroutine(WaitAndOpen(joinplayerListPanel,value,3.0f,false));
			}
		}
		get{
			return joinplayerListPanel.activeSelf;
		}
	}
	
	public bool IsEnablePlayerNamePanel{
		set{
			if(value){
				StartCoroutine(WaitAndOpen(playerNamePanel,value,0.0f,true));
			}else{
				StartCoroutine(WaitAndOpen(playerNamePanel,value,1.0f,false));
			}
		}
		get{
			return playerNamePanel.activeSelf;
		}
	}
	
	public bool IsEnableStatusPanel{
		set{
			if(value){
				StartCoroutine(WaitAndOpen(statusPanel,value,0.0f,true));
			}else{
				StartCoroutine(WaitAndOpen(statusPanel,value,1.0f,false));
			}
		}
		get{
			return statusPanel.activeSelf;
		}
	}
	
	public bool IsEnableGameOverPanel{
		set{
			if(value){
				StartCoroutine(WaitAndOpen(gameOverPanel,value,0.0f,true));
			}else{
				StartCoroutine(WaitAndOpen(gameOverPanel,value,1.0f,false));
			}
		}
		get{
			return gameOverPanel.activeSelf;
		}
	}
	
	public bool IsEnableSelectPlayerPanel{
		set{
			if(value){
				StartCoroutine(WaitAndOpen(selectPlayerPanel,value,0.0f,true));
			}else{
				StartCoroutine(WaitAndOpen(selectPlayerPanel,value,1.0f,false));
			}
		}
		get{
			return selectPlayerPanel.activeSelf;
		}
	}
	
	public bool IsEnableSelectCPUPlayerPanel{
		set{
			if(value){
				StartCoroutine(WaitAndOpen(selectCPUPlayerPanel,value,0.0f,true));
			}else{
				StartCoroutine(WaitAndOpen(selectCPUPlayerPanel,value,1.0f,false));
			}
		}
		get{
			return selectCPUPlayerPanel.activeSelf;
		}
	}
	
	
	public bool IsEnableSettingPanel{
		set{
			if(value){
				// Both directions use the same 1 second delay and hide the background.
				StartCoroutine(WaitAndOpen(settingPanel,value,1.0f,false));
			}else{
				StartCoroutine(WaitAndOpen(settingPanel,value,1.0f,false));
			}
		}
		get{
			return settingPanel.activeSelf;
		}
	}

	public bool IsEnableSettingPanelAtStartUp{
		set{
			if(value){
				StartCoroutine(WaitAndOpen(settingPanelAtStartUp,value,1.0f,false));
			}else{
				StartCoroutine(WaitAndOpen(settingPanelAtStartUp,value,1.0f,false));
			}
		}
		get{
			return settingPanelAtStartUp.activeSelf;
		}
	}

	public bool IsEnableMoreAppsPanel{
		set{
			if(value){
				// These informational panels hide the background in the coroutine, so callers turn
				// it back on afterwards.
				StartCoroutine(WaitAndOpen(moreAppsPanel,value,0.0f,false));
			}else{
				StartCoroutine(WaitAndOpen(moreAppsPanel,value,1.0f,false));
			}
		}
		get{
			return moreAppsPanel.activeSelf;
		}
	}
	
	public bool IsEnableHowToPlayPanel{
		set{
			if(value){
				StartCoroutine(WaitAndOpen(howToPlayPanel,value,0.0f,false));
			}else{
				StartCoroutine(WaitAndOpen(howToPlayPanel,value,1.0f,false));
			}
		}
		get{
			return howToPlayPanel.activeSelf;
		}
	}
	
	public bool IsEnableAbotPanel{
		set{
			if(value){
				StartCoroutine(WaitAndOpen(aboutUsPanel,value,0.0f,false));
			}else{
				StartCoroutine(WaitAndOpen(aboutUsPanel,value,1.0f,false));
			}
		}
		get{
			return aboutUsPanel.activeSelf;
		}
	}
	
	public bool IsEnableShopPanel{
		set{
			if(value){
				StartCoroutine(WaitAndOpen(shopPanel,value,0.0f,false));
			}else{
				StartCoroutine(WaitAndOpen(shopPanel,value,1.0f,false));
			}
		}
		get{
			return shopPanel.activeSelf;
		}
	}
	
	
	
	public bool IsEnableProgressPanel{
		set{
			// Switched directly, with no animation, delay or switch count.
			progressPanel.SetActive(value);
		}
		get{
			return progressPanel.activeSelf;
		}
	}
	
	public bool IsEnableBackgroundImage{
		set{
			backgroundImage.SetActive(value);
		}
		get{
			return backgroundImage.activeSelf;
		}
	}
	
	public static UiManager Instance{
		get{
			return instance;
		}
	}
	
	/// <summary>
	/// Activates the panel before the "show" trigger, since an inactive object's Animator does not
	/// play. On close it triggers "hide" and deactivates after t. A later call for the same panel
	/// supersedes an earlier one still waiting, so the last request sets the final state.
	/// </summary>
	IEnumerator WaitAndOpen(GameObject gm,bool isEnable,float t,bool isEnableBackground){
		int switchCount;
		// TryGetValue leaves 0 for a panel with no earlier request, so its first request records
		// count 1.
		panelSwitchCount.TryGetValue(gm,out switchCount);
		panelSwitchCount[gm]=++switchCount;
		
		// A panel without an Animator gets no trigger and is only switched after the delay.
		Animator animPanel=gm.GetComponent<Animator>();
		
		if(animPanel!=null){

			if(isEnable){
				gm.SetActive(true);
				animPanel.SetTrigger("show");
			}else{
				// Closing any animated panel while the spin panel is active turns board rotation
				// on.
				if(IsEnableSpinPanel){
					BoardManager.Instance.IsRotateBoard=true;
				}
				animPanel.SetTrigger("hide");
			}
		}

		// The background is set at once for both opening and closing, so every close request hides
		// it.
		if(isEnableBackground){
			backgroundImage.SetActive(true);
		}else{
			backgroundImage.SetActive(false);
		}
		
		yield return new WaitForSeconds(t);
		// Example: a close at 0 s records count 1 and waits 1 s, then an open at 0.5 s records
		// count 2. When the close wakes, 2 differs from 1, so it exits and the panel stays open.
		if(panelSwitchCount[gm]!=switchCount){
			yield break;
		}
		
		gm.SetActive(isEnable);

		// Every completed open stops board rotation. This balances the rotation turned on when a
		// panel closes while the spin panel is active.
		if(isEnable){
			BoardManager.Instance.IsRotateBoard=false;
		}
	}
}
