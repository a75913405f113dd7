/*
 * Plays the current player's hand animation, then after 1 second calls CowrieManager.spin. Another
 * 0.1 seconds later it removes itself: destroyed in a network game, deactivated in a local one.
 */
using UnityEngine;
using System.Collections;

public class HandScript : MonoBehaviour {

	void Awake () {
	
	}

	void OnEnable () {
		string playerTag = RoundManager.Instance.GetCurrentPlayerTag;
		Animator anim = GetComponent<Animator> ();
		if (IstoNetworkManager.Instance.IsNetworkGame && GetComponent<NetworkView>().isMine) {
			anim.SetTrigger (playerTag);
			StartCoroutine (WaitAndSpin (1f));
		} else if (!IstoNetworkManager.Instance.IsNetworkGame) {
			anim.SetTrigger (playerTag);
			StartCoroutine (WaitAndSpin (1f));
		} else {

			// A copy owned by another peer does not spin and is destroyed after 1.5 seconds.
			Destroy(gameObject,1.5f);
		}
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator WaitAndSpin (float t) {

		yield return new WaitForSeconds (t);
		CowrieManager.Instance.spin ();
		yield return new WaitForSeconds (0.1f);
		if (IstoNetworkManager.Instance.IsNetworkGame) {
			Destroy (gameObject);
		} else {

			gameObject.SetActive(false);
		}

	}
}
