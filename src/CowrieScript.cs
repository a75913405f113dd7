/*
 * Throws one cowrie, but only on the peer that owns its NetworkView. On enable it moves the cowrie
 * to the centre, pushes it toward a random board cell and starts a coroutine that spins it and
 * swaps its sprite. When the coroutine ends it increments CowrieManager's SpinCompleted, which
 * CountPoints waits on. The ChangeSprite RPC also renames the object to the face index that
 * CountPoints reads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CowrieScript : MonoBehaviour
{

	private Rigidbody2D rigid;
	private NetworkView network;
	private SpriteRenderer spriteRenderer;

	public Sprite[] cowrieSprites;


	public List<GameObject> boadPos = new List<GameObject> ();

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{ 
		
	
	}

	void OnEnable ()
	{
		if (network == null) {
			network = GetComponent<NetworkView> ();			
		}
		if (spriteRenderer == null) {
			spriteRenderer=GetComponent<SpriteRenderer>();
		}
		if (network.isMine) { 
			gameObject.transform.position = new Vector3 (0, 0.05f, 0);
			if (rigid == null) {
				rigid = GetComponent<Rigidbody2D> ();				
			}
			if (boadPos.Count == 0) {
				boadPos.AddRange (BoardManager.Instance.GetBoard.Values);
			}
			StartCoroutine (RotateObject (Random.Range (0.1f, 0.5f)));
			// The force points from the world origin toward the cell, scaled by a whole number
			// from 50 to 89.
			rigid.AddForce (boadPos [Random.Range (0, boadPos.Count)].transform.position * Random.Range (50, 90));			
		}
	}

	void SetSprite(int index){
		spriteRenderer.sprite = cowrieSprites [index];
	}

	[RPC]
	void ChangeSprite(int index){
			
		gameObject.name = string.Empty + index;		
		spriteRenderer.sprite = cowrieSprites [index];
	}

	IEnumerator RotateObject (float t)
	{ 
		int currenSprite = 0;
		float i = 0.0f;
		// Each pass adds deltaTime × rate to i and ends after a 0.1 to 0.4 second wait; a rate of
		// 5 with a 0.02 s frame step gives about ten passes.
		float rate = 1.0f / Random.Range (0.0f, 0.3f);
		while (i <= 1.0f) {
			i += Time.deltaTime * rate;
			rigid.angularVelocity = 0;
			rigid.AddTorque (10,ForceMode2D.Impulse);			
			yield return new WaitForSeconds (Random.Range (0.1f, 0.4f));
			gameObject.transform.Rotate (0, 0, 180);	
			SetSprite(currenSprite);
			// The shown sprite alternates 0, 1, 0 on each pass; SetSprite does not rename the
			// object.
			if (currenSprite == 0) {
				currenSprite = 1;
			} else if (currenSprite == 1) {
				currenSprite = 0;
			}
		}



		CowrieManager.Instance.SpinCompleted++;
	}

}
