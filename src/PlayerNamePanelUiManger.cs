/*
 * Name entry step of the network flow: OK stores the typed name and moves on to server selection,
 * Back returns to the start-up panel, and closing the panel turns board rotation back on.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using UnityEngine.UI;

public class PlayerNamePanelUiManger : MonoBehaviour
{

    #region Public Variables

    public InputField playerNameInputField;
    #endregion

    #region Monobehaviour Events

    void Start()
    {
    }

    void Update()
    {
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
        BoardManager.Instance.IsRotateBoard = true;
    }

    #endregion

    #region Public Events

    public void OnOkButtonClick()
    {
        AudioManager.Instance.PlayAudioClip("click");

        // Succeeds if the text contains at least one letter or digit anywhere. The full text,
        // spaces and symbols included, is stored, while empty or symbol-only input leaves the
        // panel open.
        Match _input = Regex.Match(playerNameInputField.text, @"([A-Za-z0-9]+)");

        if (_input.Success)
        {
            IstoNetworkManager.Instance.PlayerName = playerNameInputField.text;
            UiManager.Instance.IsEnablePlayerNamePanel = false;
            UiManager.Instance.IsEnableServerSelectionPanel = true;
        }
    }

    public void OnBackButtonClick()
    {
        AudioManager.Instance.PlayAudioClip("back");
        UiManager.Instance.IsEnablePlayerNamePanel = false;
        UiManager.Instance.IsEnableStartUpPanel = true;
    }

    #endregion
}
