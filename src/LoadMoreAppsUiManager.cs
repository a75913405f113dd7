using UnityEngine;
using UnityEngine.UI;

public class LoadMoreAppsUiManager : MonoBehaviour {

    public GameObject appItem;        //item for one app; carries ScrollItemScript and a Text child.
    public GridLayoutGroup appListGrid;   //list the app items are added to.

	// Use this for initialization
	void Start () {
	
	}

    void OnEnable () {
        // One item per downloaded app, named after it so ScrollItemScript finds its address; apps
        // already in the list are not added again.
        foreach (string appName in LoadMoreApps.GetLoadMoreAppInstance.GetAppNames) {
            if (IsAppInList(appName)) {
                continue;
            }
            GameObject temp = Instantiate(appItem) as GameObject;
            temp.name = appName;
            temp.GetComponentInChildren<Text>().text = appName;
            temp.transform.SetParent(appListGrid.transform);
        }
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

    bool IsAppInList (string appName) {
        foreach (Transform child in appListGrid.transform) {
            if (child.name == appName) {
                return true;
            }
        }
        return false;
    }
}
