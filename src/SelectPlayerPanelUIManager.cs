/*
 * Sets up a local game for several people on one device. Play records the stat, starts music and
 * ads, stores the player count, and spawns pawns, icons and names before opening the spin panel
 * for the first player. Back returns to the start-up panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectPlayerPanelUIManager : MonoBehaviour
{
	#region Public Variables

    public Text selectdItemText;

	#endregion

	#region Monobehaviour Methods
    void Start()
    {
    }

	void Update()
    {
	}

	void OnEnable()
    {
        GoogleAdsManager.Instance.RequestBanner(GoogleMobileAds.Api.AdSize.Banner, GoogleMobileAds.Api.AdPosition.BottomLeft);
	}

    public void OnBackButtonClick()
    {
        AudioManager.Instance.PlayAudioClip("back");
        UiManager.Instance.IsEnableSelectPlayerPanel = false;
        UiManager.Instance.IsEnableStartUpPanel = true;
    }

    public void OnPlayButtonClick()
    {
        ParseDataManager.Instance.IncrementColumnValue(ParseDataManager.ISTO_TABLE.MultiPlayer);
        AudioManager.Instance.StartInGameLoop(AudioManager.Instance.IsMusic);
        AudioManager.Instance.PlayAudioClip("click");
        GoogleAdsManager.Instance.ShowBannerView();
        // Multiplies the current ad ratio by 4 rather than setting it, so the result depends on
        // its earlier value.
        GoogleAdsManager.Instance.AdDisplayRatio *= 4;
        // Stored as the highest seat index, one less than the chosen count, e.g. "4" gives 3.
        IstoNetworkManager.Instance.NumberOfPlayer = (int.Parse(selectdItemText.text) - 1);
        ObjectSpawnManager.Instance.InstantiatePlayerPawn(IstoNetworkManager.Instance.NumberOfPlayer);
        ObjectSpawnManager.Instance.ActivePlayerIcon(IstoNetworkManager.Instance.NumberOfPlayer);
        ObjectSpawnManager.Instance.ActivePlayerNameAndImageForStandAlonGame(IstoNetworkManager.Instance.NumberOfPlayer);
        LogPanelUiManager.Instance.SetLogTitle(IstoNetworkManager.Instance.GetPlayerList[0] + "'s Tern..");
        UiManager.Instance.IsEnableSelectPlayerPanel = false;
        UiManager.Instance.IsEnableSpinPanel = true;

    }


	#endregion
}
