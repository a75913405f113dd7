using UnityEngine;

public class LoadMoreAppsUiManager : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

    public void OnCloseButtonClick () {
        AudioManager.Instance.PlayAudioClip("back");
        // Closing returns to the start-up panel.
        UiManager.Instance.IsEnableMoreAppsPanel=false;
        UiManager.Instance.IsEnableStartUpPanel=true;
    } 
}
