/*
 * Spins a cowrie in place as an alternative to CowrieThrowScript. OnEnable sets a random face and
 * a random push, then IsCowrieHasVelocity flips the cowrie with RotateCowrie while it keeps
 * moving. At the end it adds one to CowrieManager.SpinCompleted. The name "0" or "1" tracks which
 * face is up.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CowrieSpinScript : MonoBehaviour {

	private Rigidbody rigid;
	private NetworkView network;
	private float torqueForce = 10000f;
	private float force = 1400f;
	private bool hasVelocity = true;
	public List<GameObject> boadPos = new List<GameObject> ();

	void Awake () {

		// In a network game only the owning peer simulates the spin; other copies get a kinematic
		// body and this script turned off.
		if (IstoNetworkManager.Instance.IsNetworkGame) {
			network = GetComponent<NetworkView> ();
			if (!network.isMine) {
				GetComponent<Rigidbody> ().isKinematic = true;
				enabled = false;


			} else {
				IsEnableSpinCowrie ();
			}
		} else {
			IsEnableSpinCowrie ();
		}


	}


	void Start () {


	}

	void Update () {


	}

	void OnEnable () {

		gameObject.transform.position = new Vector3(0f,0.3f,0f);
		Vector3 rot = Quaternion.identity.eulerAngles;


		// Random.Range on ints excludes the upper bound, so each face is equally likely: z 0 is
		// named "0", z 180 is named "1".
		if (Random.Range (0, 2) == 0) {
			rot.z = 0f;
			gameObject.name = "0";
		}
		else {
			rot.z = 180f;
			gameObject.name = "1";
		}
		gameObject.transform.rotation = Quaternion.Euler(rot);

		//calculate rigid body and move cowrie in randome direction

		if (rigid == null) {
			rigid = GetComponent<Rigidbody>();
		}

		if (boadPos.Count == 0) {
			boadPos.AddRange (BoardManager.Instance.GetBoard.Values);
		}

		rigid.useGravity = false;
		GetComponent<CapsuleCollider> ().enabled = false;
		int n = Random.Range (0, 2);
		// force1 is 1 or 2, so with a 0.02 s frame the push is 1400 × 2 × 0.02 = 56 times the
		// vector from GetRandomBoardPosition.
		int force1 = Random.Range (1, 3);


		if (n == 0) {
			rigid.AddTorque (Vector3.up * torqueForce * Time.deltaTime);
		} else {
			rigid.AddTorque (-Vector3.up * torqueForce * Time.deltaTime);
		}

		rigid.AddForce (CowrieManager.Instance.GetRandomBoardPosition () * force * force1 * Time.deltaTime);

		StartCoroutine ("IsCowrieHasVelocity");

	}

	private void IsEnableSpinCowrie () {

		CowrieThrowScript t = GetComponent<CowrieThrowScript>();
		CowrieSpinScript s = GetComponent<CowrieSpinScript>();
		
		// Leaves exactly one of the throw and spin scripts enabled, chosen by IsSpinCowrie.
		if (CowrieManager.Instance.IsSpinCowrie) {
			
			if (t.enabled == true) {
				t.enabled = false;
			}
			if (s.enabled == false) {
				s.enabled = true;
			}
			
		} else {
			if (t.enabled == false) {
				t.enabled = true;
			}
			if (s.enabled == true) {
				s.enabled = false;
			}
		}
	}

	IEnumerator IsCowrieHasVelocity () {

		hasVelocity = true;
		Vector3 lasPos = transform.position;
		yield return new WaitForSeconds (0.1f);

		int rotateTimes = Random.Range (0, 3);
		// Runs rotateTimes + 1 checks, 1 to 3. Each check compares the position with the last one
		// and flips the cowrie only if it moved more than 0.05.
		for (int i = 0; i <= rotateTimes; i++) {
			if (Mathf.Abs(Vector3.Distance(transform.position,lasPos)) > 0.05) {
				lasPos = transform.position;
				yield return StartCoroutine(RotateCowrie(1f));
			} else {
				hasVelocity = false;
			} 
		}

		CowrieManager.Instance.SpinCompleted ++;
	}

	IEnumerator RotateCowrie(float t) {

		float rate = 1f / t;
		float i = 0f;
		
		Vector3 fromRotation = transform.rotation.eulerAngles;
		Vector3 toRotation = fromRotation;
		// Flips to the opposite face: below 180 goes to 180 and is named "1"; otherwise it goes to
		// 360, the same as 0, and is named "0".
		if (toRotation.z < 180f) {
			toRotation.z = 180f;
			gameObject.name = "1";
		} else if (toRotation.z >= 180f) {
			toRotation.z = 360f;
			gameObject.name = "0";
		} else {
			toRotation.z = 360f;
			gameObject.name = "0";
		}
		
		while (i < 1f) {
			i += (rate * Time.deltaTime);
			transform.rotation = Quaternion.Lerp(
				Quaternion.Euler (fromRotation),
				Quaternion.Euler (toRotation),
				i);
			yield return 0;
		}
		
		// StopAllCoroutines also ends the waiting IsCowrieHasVelocity, so its SpinCompleted
		// increment is skipped once a still check has cleared hasVelocity.
		if (!hasVelocity) {
			StopAllCoroutines ();
		}
	}
}
