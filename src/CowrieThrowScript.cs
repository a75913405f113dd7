/*
 * Throws a cowrie from the local player's side toward the board centre and settles it a random 1
 * to 2 seconds later. OnEnable aims it, ThrowCowrie pushes it, setVelocityZero stops it and snaps
 * it flat, and RotateObjects turns it and adds one to CowrieManager.SpinCompleted. The name "0" or
 * "1" records the face left up.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CowrieThrowScript : MonoBehaviour {

	private Rigidbody rigid;
	private NetworkView network;
	private RoundManager roundManager;
	private Dictionary<string, List<Vector3>> cowrieForceDictionary = new Dictionary<string, List<Vector3>> ();
	private List<Vector3> cowrieTempPosVec = new List<Vector3> ();

	void Awake () {

		if (IstoNetworkManager.Instance.IsNetworkGame) {
			network = GetComponent<NetworkView> ();
			// Only the owning peer simulates the throw; other copies get a kinematic body and this
			// script turned off.
			if (!network.isMine) {
				GetComponent<Rigidbody> ().isKinematic = true;
				enabled = false;
			} else {
				IsCowrieSpin ();
			}
		} else {
			IsCowrieSpin ();
		}

	}


	void Start () {

	}

	void Update () {

	}

	void OnEnable () {

		cowrieForceDictionary.Add ("playerOne", CowrieManager.Instance.GetCowrieForceDirectionForPlayer ("playerOne"));
		cowrieForceDictionary.Add ("playerTwo", CowrieManager.Instance.GetCowrieForceDirectionForPlayer ("playerTwo"));
		cowrieForceDictionary.Add ("playerThree", CowrieManager.Instance.GetCowrieForceDirectionForPlayer ("playerThree"));
		cowrieForceDictionary.Add ("playerFour", CowrieManager.Instance.GetCowrieForceDirectionForPlayer ("playerFour"));

		roundManager = RoundManager.Instance;

		float angle = 0f;
		// Each seat is a quarter turn further round the vertical axis; an unknown tag leaves the
		// angle at 0.
		if (roundManager.MyPlayerTag == "playerOne") {
			angle = 0f;
		} else if (roundManager.MyPlayerTag == "playerTwo") {
			angle = -90f;
		} else if (roundManager.MyPlayerTag == "playerThree") {
			angle = -180f;
		} else if (roundManager.MyPlayerTag == "playerFour") {
			angle = -270f;
		}

		gameObject.transform.RotateAround (Vector3.up, Vector3.up, angle);
		// After swinging round to the player's side, the cowrie is pointed at the board centre.
		gameObject.transform.LookAt (Vector3.zero);

		ThrowCowrie ();
		StartCoroutine (setVelocityZero (Random.Range(1f,2f)));

	}

	private void IsCowrieSpin () {
		CowrieThrowScript t = GetComponent<CowrieThrowScript>();
		CowrieSpinScript s = GetComponent<CowrieSpinScript>();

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

	private void ThrowCowrie () {

		// MyPlayerTag must be one of the four keys added in OnEnable, or this lookup throws.
		cowrieTempPosVec = cowrieForceDictionary [roundManager.MyPlayerTag];

		rigid = GetComponent<Rigidbody> ();
		rigid.angularDrag = 0.97f;
		rigid.drag = 0.97f;
		rigid.AddTorque (new Vector3 (0f, 1f, 0f) * 20000f);
		// Picks one of the player's directions at random, scaled by an int from 100 to 199, since
		// the upper bound is excluded.
		rigid.AddForce (cowrieTempPosVec[UnityEngine.Random.Range(0,cowrieTempPosVec.Count)] * UnityEngine.Random.Range(100,200));

	}
	
	IEnumerator setVelocityZero (float t) {

		yield return new WaitForSeconds (t);
		// Heavy drag and zero velocity stop the cowrie before it is turned flat.
		rigid.angularDrag = 3f;
		rigid.drag = 5f;
		rigid.velocity = Vector3.zero;
		rigid.useGravity = false;

		Vector3 eul = gameObject.transform.rotation.eulerAngles;
		float z = 0f;
		// A z from 100 to 280 counts as face down: z 250 snaps to 180 and is named "1", while z
		// 300 snaps to 0 and is named "0".
		if (eul.z >= 100 && eul.z <= 280) {
			z = 180f;
		}
		if (z == 0f) {
			gameObject.name = "0";
		} else {
			gameObject.name = "1";
		}
		
		Vector3 newEul = new Vector3 (eul.x, eul.y, z);
		StartCoroutine (RotateObjects (eul, newEul, 0.5f));
	}

	IEnumerator RotateObjects(Vector3 fromRotation, Vector3 toRotation, float t) {


		float rate = 1f / t;
		float i = 0f;
		
		// i grows by deltaTime / t, so with t 0.5 the turn takes about half a second; Lerp clamps
		// i above 1, so the last frame lands exactly on the target.
		while (i < 1f) {
			i += (rate * Time.deltaTime);
			transform.rotation = Quaternion.Lerp(
				Quaternion.Euler (fromRotation),
				Quaternion.Euler (toRotation),
				i);
			yield return 0;
		}

		CowrieManager.Instance.SpinCompleted ++;
	}
}
