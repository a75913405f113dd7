/*
 * Drives the panel that asks the current player to spin. Each time it is enabled it resets the
 * prompt, shows the spin button, names the current player, clears the cowries and, a second later,
 * may show ads. Pressing the button stops the looping spin sound, hides the button, throws the
 * cowries through CowrieManager and closes the panel through UiManager. RoundManager's IsSpin flag
 * is set true while the panel is enabled and false once it is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpinPanelUiManager : MonoBehaviour {

	private RoundManager roundManager;
	public Text spinText;
	public Text playerName;
	public Text pointText;
	public Image playerImage;
	public GameObject spinButton;
	private Animator spinAnimator;
	private BoardManager boardManger;
	
	/// <summary>
	/// Stays false until the delayed first spin sound has played, so on the first enable the sound
	/// comes only from the Invoke in Start and OnEnable does not also start it.
	/// </summary>
	private bool isStart;
	
	void Awake(){
		
	}
	// Use this for initialization
	void Start () {
		
		roundManager =RoundManager.Instance;

		if(IstoNetworkManager.Instance.IsNetworkGame){
			
		}else{
			// Unity runs OnEnable before Start, so spinAnimator is already fetched here, but
			// roundManager was still null in that first OnEnable; this is why the trigger is set
			// here for the first enable.
			spinAnimator.SetTrigger(roundManager.GetCurrentPlayerTag);
		}

		playerName.text=IstoNetworkManager.Instance.GetPlayerList[RoundManager.Instance.Pointer];
		
		roundManager.IsSpin=true;

		boardManger=BoardManager.Instance;
		
		boardManger.IsRotateBoard=false;

		Invoke("PlaySpinSound",0.5f);

	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnEnable(){

		if(spinAnimator==null){
			spinAnimator=GetComponent<Animator>();
		}
		// roundManager is null only on the first enable, before Start has run, and Start then sets
		// the trigger and IsSpin itself.
		if(roundManager!=null && !IstoNetworkManager.Instance.IsNetworkGame){
			spinAnimator.SetTrigger(roundManager.GetCurrentPlayerTag);
		}else{
			
		}
		if(isStart){
			AudioManager.Instance.PlayAudioClipInLoop("Spin");
		}

		if(boardManger!=null){
			boardManger.IsPlayerMoving=false;
		}

		spinButton.SetActive(true);
		
		spinText.text="Press Spin.....";

		if(roundManager!=null){
			roundManager.IsSpin=true;

			playerName.text=IstoNetworkManager.Instance.GetPlayerList[RoundManager.Instance.Pointer];
		}
		CowrieManager.Instance.DestroyCowries();
		
		// The ad check runs one second after the panel is enabled.
		Invoke("ShowAd",1.0f);
		
	}

	void OnDisable(){
		
		roundManager.IsSpin=false;
	
	}
	
	private void ShowAd(){
		// The counter is reset to 0 and then incremented to 1 when ads show, so with
		// AdDisplayRatio 3 the counter goes 1, 2, 3 and ads show on every third call.
		if(GoogleAdsManager.Instance.AdDisplayRatio == GoogleAdsManager.Instance.AdCounter){					
			ChartboostAdsManager.Instance.ShowInterstitial();
			GoogleAdsManager.Instance.RequestBanner(GoogleMobileAds.Api.AdSize.Banner,GoogleMobileAds.Api.AdPosition.BottomLeft);
			ChartboostAdsManager.Instance.CachInterstitial();
			GoogleAdsManager.Instance.AdCounter=0;
		}
		GoogleAdsManager.Instance.AdCounter++;
	}

	private void PlaySpinSound(){
		isStart=true;
		AudioManager.Instance.PlayAudioClipInLoop("Spin");
	}
	
	public void OnSpinButtonClick(){

		AudioManager.Instance.StopAudio();

		spinButton.SetActive(false);

		CowrieManager.Instance.SpinCowries();

		// Closing goes through UiManager, which triggers the hide animation and, because this
		// panel is still active at that moment, turns board rotation back on.
		UiManager.Instance.IsEnableSpinPanel=false;	
		
	}
}
