/*
 * Hides the combo panel whenever this object is enabled and lets the tilt button show or hide it
 * in turn.
 */
using UnityEngine;

public class SelectPlayerScript : MonoBehaviour
{
	#region Public Variables

    public GameObject comboPanel;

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
        comboPanel.SetActive(false);
	}

    public void OnComboTiltButtonClick()
    {
        AudioManager.Instance.PlayAudioClip("click");
        comboPanel.SetActive(!comboPanel.activeSelf);
    }


	#endregion
}
