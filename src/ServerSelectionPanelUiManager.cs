/*
 * Network menu step for choosing between hosting and joining. Each choice starts the looping
 * connection sound and swaps this panel for the create or join panel, and Back returns to the
 * start-up panel.
 */
using UnityEngine;

public class ServerSelectionPanelUiManager : MonoBehaviour
{
    #region Monobehaviour Events

    void Start()
    {
        // Start runs once, so board rotation is turned off on the first activation and not on
        // later reopenings.
        BoardManager.Instance.IsRotateBoard = false;
    }

    void Update()
    {
    }

    void OnEnable()
    {
        GoogleAdsManager.Instance.RequestBanner(GoogleMobileAds.Api.AdSize.Banner, GoogleMobileAds.Api.AdPosition.BottomLeft);
    }
    #endregion

    #region Pblic EVents

    public void OnCreateButtonClick()
    {
        AudioManager.Instance.PlayAudioClip("click");
        AudioManager.Instance.PlayAudioClipInLoop("clientServerConnecting");
        UiManager.Instance.IsEnableServerSelectionPanel = false;
        UiManager.Instance.IsEnableCreateServerPanel = true;
    }

    public void OnJoinButtonClick()
    {
        AudioManager.Instance.PlayAudioClip("click");
        AudioManager.Instance.PlayAudioClipInLoop("clientServerConnecting");
        UiManager.Instance.IsEnableServerSelectionPanel = false;
        UiManager.Instance.IsEnableJoinServerPanel = true;
    }

    public void OnBackButtonClick()
    {
        AudioManager.Instance.PlayAudioClip("back");
        UiManager.Instance.IsEnableServerSelectionPanel = false;
        UiManager.Instance.IsEnableStartUpPanel = true;
    }

    #endregion

}
