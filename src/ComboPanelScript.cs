using UnityEngine;
using UnityEngine.UI;
public class ComboPanelScript : MonoBehaviour
{
	public Text comboboxSelectedItem;
	public GameObject comboPanel;

	// Use this for initialization
	void Start ()
	{

	}

	// Update is called once per frame
	void Update ()
	{

	}

	/// <summary>
	/// Shows the chosen index as text in the selected-item label, then closes the panel.
	/// </summary>
	public void OnItemSelect (int selectedIndex)
	{
		AudioManager.Instance.PlayAudioClip ("click");
		comboboxSelectedItem.text = selectedIndex.ToString ();
		comboPanel.SetActive (false);
	}
}
