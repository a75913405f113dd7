/*
 * Starts a single-player game against CPU players from the chosen opponent count. It marks every
 * seat after the first as CPU-controlled and opens the spin panel for the human in seat 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectCPUPlayerUIManager : MonoBehaviour
{

	#region Public Variables
    public Text selectedText;

	#endregion

	#region Monobehaviour Methods

	void OnEnable()
    {
        GoogleAdsManager.Instance.RequestBanner(GoogleMobileAds.Api.AdSize.Banner, GoogleMobileAds.Api.AdPosition.BottomLeft);
	}

    void Start()
    {
	}

	void Update()
    {
	}

	#endregion

	#region Public Events
    
	public void OnPlayButtonClick()
    {
        ParseDataManager.Instance.IncrementColumnValue(ParseDataManager.ISTO_TABLE.SinglePlayer);
        AudioManager.Instance.StartInGameLoop(AudioManager.Instance.IsMusic);
        AudioManager.Instance.PlayAudioClip("click");
        GoogleAdsManager.Instance.ShowBannerView();
        GoogleAdsManager.Instance.AdDisplayRatio = 5;
        IstoNetworkManager.Instance.IsCPUGame = true;
        UiManager.Instance.IsEnableSelectCPUPlayerPanel = false;
        // The opponent count is stored directly as the highest seat index, e.g. "3" makes four
        // players in seats 0 to 3. int.Parse throws on non-numeric text, and values above 3
        // overrun the four player tags in the CPU loop below.
        IstoNetworkManager.Instance.NumberOfPlayer = int.Parse(selectedText.text);
        // NumberOfPlayer must be set before these spawn calls, which receive it.
        ObjectSpawnManager.Instance.InstantiatePlayerPawn(IstoNetworkManager.Instance.NumberOfPlayer);
        ObjectSpawnManager.Instance.ActivePlayerIcon(IstoNetworkManager.Instance.NumberOfPlayer);
        ObjectSpawnManager.Instance.ActivePlayerNameAndImageForCPUGame(IstoNetworkManager.Instance.NumberOfPlayer);
        LogPanelUiManager.Instance.SetLogTitle(IstoNetworkManager.Instance.GetPlayerList[0] + "'s Tern..");
        UiManager.Instance.IsEnableSpinPanel = true;

        // Starts at 1 so playerOne stays the human; e.g. 2 marks playerTwo and playerThree as CPU.
        for (int i = 1; i <= IstoNetworkManager.Instance.NumberOfPlayer; i++)
        {
            BoardManager.Instance.GetCPUPlayerDictionary()[RoundManager.Instance.GetPlayersTag[i]] = true;
        }

	}

    public void OnBackButtonClikc()
    {
        AudioManager.Instance.PlayAudioClip("back");
        UiManager.Instance.IsEnableSelectCPUPlayerPanel = false;
        UiManager.Instance.IsEnableStartUpPanel = true;
    }

	#endregion
}
