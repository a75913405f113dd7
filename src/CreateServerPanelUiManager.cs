using UnityEngine;

public class CreateServerPanelUiManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
		BoardManager.Instance.IsRotateBoard = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnEnable () {
		// Instance may be null here. Board rotation stays off while this panel is open and resumes
		// when it closes.
		if (BoardManager.Instance != null) {
			BoardManager.Instance.IsRotateBoard = false;
		}
	}

	void OnDisable () {

		BoardManager.Instance.IsRotateBoard = true;
	}


}
