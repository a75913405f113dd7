/*
 * Mirrors the sound, music and spinning-cowrie flags into the toggles on each enable and writes
 * each toggle back when clicked. The spin toggle is offered only after the hand animation is
 * bought, and restore asks the store to refresh its inventory.
 */
using UnityEngine;
using UnityEngine.UI;
using Soomla.Store;
using Soomla.AssetsExample;

public class SettingsPanelScript : MonoBehaviour
{
    #region Public Varibales

    public Toggle sound, music, spinCowrie;
    public GameObject spinCowrieTogle;

    #endregion


    #region Monobehavior Events

    void OnEnable()
    {
        sound.isOn = AudioManager.Instance.IsSound;
        music.isOn = AudioManager.Instance.IsMusic;
        spinCowrie.isOn = CowrieManager.Instance.IsSpinCowrie;
        // The spin-cowrie toggle is shown only when IstoShopManager reports the hand animation as
        // owned.
        if (!IstoShopManager.Instance.IsHandAnimation)
        {
            spinCowrieTogle.SetActive(false);
        }
        else
        {
            spinCowrieTogle.SetActive(true);

        }
    }

    void Start()
    {

    }

    void Update()
    {

    }

    #endregion


    #region Pulic Methods

    public void OnSoundToggleClick()
    { //sound toggle button click event

        AudioManager.Instance.PlayAudioClip("click");
        // Reads isOn after the click, so the stored flag follows the toggle's new state.
        AudioManager.Instance.IsSound = sound.isOn;
    }

    public void OnMusicToggleClick()
    { //music toggle button click event

        AudioManager.Instance.PlayAudioClip("click");
        AudioManager.Instance.IsMusic = music.isOn;
    }

    public void OnSpinCowrieToggleClick()
    { //spin cowrie toggle button click event

        AudioManager.Instance.PlayAudioClip("click");
        CowrieManager.Instance.IsSpinCowrie = spinCowrie.isOn;
    }

    public void OnRestorePurchaseButtonClick()
    {
        AudioManager.Instance.PlayAudioClip("click");
        // The progress panel appears before the store refresh is requested.
        UiManager.Instance.IsEnableProgressPanel = true;

        SoomlaStore.RefreshInventory();
    }


    #endregion
}
