/*
 * Opens the store link of the clicked app, using the GameObject's name as its key in the app list.
 */
using UnityEngine;
using System;

public class ScrollItemScript : MonoBehaviour
{
    #region Monobehaviour Methods
    void Start()
    {
    }

	void Update()
    {
	}

    public void OnItemClick()
    {
        // Backslashes are removed, so an escaped "\/" becomes "/".
        Application.OpenURL((LoadMoreApps.GetLoadMoreAppInstance.GetAppList[gameObject.name]["AppURL"]).Replace(@"\", string.Empty));
    }

	#endregion
}
