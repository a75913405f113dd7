/*
 * Runs each cowrie throw from start to scoring. SpinCowries either plays a hand animation or calls
 * spin, which makes one copy of each cowrie prefab, over the network or locally. Each thrown
 * cowrie increments SpinCompleted when its roll ends, and Update polls that count. At 4, Update
 * resets the count and calls CountPoints. CountPoints reads the faces, sets the round's points,
 * logs and shows them, and either resets pawns after a streak or lets the AI move. The single
 * instance is stored in Awake and reached through Instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CowrieManager : MonoBehaviour
{
	private static CowrieManager cowrieMangerInstance;
	/// <summary>
	/// CowrieScript increments this when each roll coroutine finishes; Update acts only when it
	/// equals exactly 4.
	/// </summary>
	private int spinCompleted = 0;
	private NetworkView network;

	/// <summary>
	/// A throw of 8 raises EIGHT_COUNTER and zeroes FOUR_COUNTER, and a throw of 4 does the
	/// reverse. Any other result zeroes both, and reaching 3 triggers the pawn reset in
	/// CountPoints.
	/// </summary>
	public int EIGHT_COUNTER = 0;
	public int FOUR_COUNTER = 0;

	/// <summary>
	/// Counts calls to GetRandomBoardPosition; after every fourth call the position pool is
	/// rebuilt.
	/// </summary>
	private int noOfCowriGetPositon;
	public GameObject[] cowries;
	public Text pointText;
	public GameObject pointTextImage;
	public Sprite[] pointSpriteArray;
	private GameObject[] cowriesNetworkInstance = new GameObject[4];

	/// <summary>
	/// Each player gets three direction vectors from GetCowrieForceDirectionForPlayer; playerOne's
	/// point along +z with x offsets of 0 and ±0.2.
	/// </summary>
	private List<Vector3> c1 = new List<Vector3> ();
	private List<Vector3> c2 = new List<Vector3> ();
	private List<Vector3> c3 = new List<Vector3> ();
	private List<Vector3> c4 = new List<Vector3> ();

	public List<GameObject> boadPos = new List<GameObject> ();

	void Awake ()
	{
		cowrieMangerInstance = this;
	}

	// Use this for initialization
	void Start ()
	{

		network = GetComponent<NetworkView> ();
		c1.Add (new Vector3 (0.0f, 0.0f, 1.0f));
		c1.Add (new Vector3 (0.2f, 0.0f, 1.0f));
		c1.Add (new Vector3 (-0.2f, 0.0f, 1.0f));
		
		c2.Add (new Vector3 (-1.0f, 0.0f, 0.0f));
		c2.Add (new Vector3 (-1.0f, 0.0f, -0.2f));
		c2.Add (new Vector3 (-1.0f, 0.0f, 0.2f));
		
		c3.Add (new Vector3 (0.0f, 0.0f, -1.0f));
		c3.Add (new Vector3 (0.2f, 0.0f, -1.0f));
		c3.Add (new Vector3 (-0.2f, 0.0f, -1.0f));
		
		c4.Add (new Vector3 (1.0f, 0.0f, 0.0f));
		c4.Add (new Vector3 (1.0f, 0.0f, -0.2f));
		c4.Add (new Vector3 (1.0f, 0.0f, 0.2f));
		
		
		
		// This reads BoardManager.Instance.GetBoard, so the board must already be built when this
		// Start runs.
		ResetBoardPosition ();
	}

	// Update is called once per frame
	void Update ()
	{
		
		if (spinCompleted == 4) {
			
			spinCompleted = 0;
			CountPoints ();
		}
	}

	void CountPoints ()
	{
		

		// The face comes from each object's name, which CowrieScript's ChangeSprite sets to "0" or
		// "1". Any other name is counted as neither face.
		var gameObjectWithTag = GameObject.FindGameObjectsWithTag ("cowrie");
		int cowrieFace0 = 0;
		int cowrieFace1 = 0;
		for (int i = 0; i < gameObjectWithTag.Length; i++) {
			
			if (gameObjectWithTag [i].name == "0")
				cowrieFace0++;
			else if (gameObjectWithTag [i].name == "1")
				cowrieFace1++;
		}

		// Four "0" faces give 8 and four "1" faces give 4, and both add one to TernTimes for
		// another throw. Two "1" and two "0" go to the else branch and give 2 points.
		if (cowrieFace0 == 4) {
			RoundManager.Instance.Points = 8;
			RoundManager.Instance.TernTimes++;
			EIGHT_COUNTER++;
			FOUR_COUNTER = 0;
		} else if (cowrieFace1 == 4) {
			RoundManager.Instance.Points = 4;
			RoundManager.Instance.TernTimes++;
			FOUR_COUNTER++;
			EIGHT_COUNTER = 0; 
		} else {
			RoundManager.Instance.Points = cowrieFace1;
			ResetFOURS_And_EIGHTS_Counter ();
		}





		LogPanelUiManager.Instance.SetLog (" Get [ " + RoundManager.Instance.Points + " ] Points");
		
		if (RoundManager.Instance.Points == 8 || RoundManager.Instance.Points == 4) {
			LogPanelUiManager.Instance.SetLog (" Get Again Tern..");
		}
		BoardManager.Instance.CallHighLightBoardRPC (RoundManager.Instance.GetCurrentPlayerTag, RoundManager.Instance.Points);

		// In a network game every peer runs SetPointText through the RPC; otherwise it is called
		// directly.
		if (IstoNetworkManager.Instance.IsNetworkGame) {
			network.RPC ("SetPointText", RPCMode.All, RoundManager.Instance.Points);
		} else {
			SetPointText (RoundManager.Instance.Points);
		}			

		
		// On a third 8 or 4 in a row, the current player's pawns are reset, the streaks are
		// cleared and TernTimes is set to 1. In that case the CPU branch is skipped.
		// IsPlayerMoving is set either way.
		if (FOUR_COUNTER == 3 || EIGHT_COUNTER == 3) {
			BoardManager.Instance.CallResetPlayerPawnRPC (RoundManager.Instance.GetCurrentPlayerTag);
			ResetFOURS_And_EIGHTS_Counter ();
			RoundManager.Instance.TernTimes = 1;
		} else if (IstoNetworkManager.Instance.IsCPUGame && BoardManager.Instance.GetCPUPlayerDictionary () [RoundManager.Instance.GetCurrentPlayerTag]) {
			ArtificialInteligencManager.Instance.FindWhichPlayerToMove (RoundManager.Instance.GetCurrentPlayerTag);
		}
		BoardManager.Instance.IsPlayerMoving = true;
	}
	
	public void SpinCowries ()
	{

		// The PlayerPrefs option chooses between the hand animation and throwing straight away.
		if (Instance.IsSpinCowrie) {
			SpinHandManager.Instance.PlayHandAnim ();
		} else {
			spin ();
		}
	}

	public void spin ()
	{
		// Each throw uses up one TernTimes, and CountPoints gives one back for a 4 or an 8.
		RoundManager.Instance.TernTimes--;
		if (IstoNetworkManager.Instance.IsNetworkGame) {
			for (int i = 0; i < cowries.Length; i++) {
				// Each cowrie uses its own network group, 5 + i, so groups 5 to 8 for four
				// prefabs.
				cowriesNetworkInstance [i] = Network.Instantiate (cowries [i], cowries [i].transform.position, cowries [i].transform.rotation, 5 + i) as GameObject;
			}
		} else {
			for (int i = 0; i < cowries.Length; i++) {
				cowriesNetworkInstance [i] = Instantiate (cowries [i], cowries [i].transform.position, cowries [i].transform.rotation) as GameObject;
			}
		}

	}


	public void DestroyCowries ()
	{
		if (IstoNetworkManager.Instance.IsNetworkGame) {				
			// AllBuffered makes peers that connect later also receive the destroy call.
			network.RPC ("DestroyCowrieRPC", RPCMode.AllBuffered);
		} else {			
			DestroyCowrieRPC ();
		}

	}


	public Vector3 GetRandomBoardPosition ()
	{ 
		// Positions are drawn without replacement from nine cells, so up to four draws get
		// distinct cells before the pool is refilled.
		int randomInt = Random.Range (0, boadPos.Count);
		var position = boadPos [randomInt].transform.position;
		boadPos.RemoveAt (randomInt);

		noOfCowriGetPositon++;
		if (noOfCowriGetPositon == 4) {
			noOfCowriGetPositon = 0;
			ResetBoardPosition ();
		}

		return position;
	}


	public void ResetBoardPosition ()
	{
		// Refills the pool with nine cells looked up by the keys "11", "13" and so on through "55"
		// in BoardManager's board.
		boadPos.Clear ();
		if (boadPos.Count > 0)
			boadPos.Clear ();
		
		boadPos.Add (BoardManager.Instance.GetBoard [11.ToString ()]);
		boadPos.Add (BoardManager.Instance.GetBoard [13.ToString ()]);
		boadPos.Add (BoardManager.Instance.GetBoard [15.ToString ()]);
		
		boadPos.Add (BoardManager.Instance.GetBoard [31.ToString ()]);
		boadPos.Add (BoardManager.Instance.GetBoard [33.ToString ()]);
		boadPos.Add (BoardManager.Instance.GetBoard [35.ToString ()]);
		
		boadPos.Add (BoardManager.Instance.GetBoard [51.ToString ()]);
		boadPos.Add (BoardManager.Instance.GetBoard [53.ToString ()]);
		boadPos.Add (BoardManager.Instance.GetBoard [55.ToString ()]);

	}

	/// <summary>
	/// Returns the stored list itself, so a caller that changes it alters this manager's data. An
	/// unknown tag gives a new empty list.
	/// </summary>
	public List<Vector3> GetCowrieForceDirectionForPlayer (string pTag)
	{

		var v3 = new List<Vector3> ();
		if (pTag == "playerOne") {
			v3 = c1;
		} else if (pTag == "playerTwo") {
			v3 = c2;
		} else if (pTag == "playerThree") {
			v3 = c3;
		} else if (pTag == "playerFour") {
			v3 = c4;
		}
		return v3;
	}

	public static CowrieManager Instance {
		get { return cowrieMangerInstance; }
	}

	public int SpinCompleted {
		set { spinCompleted = value; }
		get{ return spinCompleted;}
	}

	public void ResetFOURS_And_EIGHTS_Counter ()
	{
		FOUR_COUNTER = 0;
		EIGHT_COUNTER = 0;		
	}

	public bool IsSpinCowrie {
		get {
			// A missing key is first stored as 0, so the option defaults to off; any non-zero
			// value reads as true.
			if (PlayerPrefs.HasKey ("isSpinCowrie") == false) {
				PlayerPrefs.SetInt ("isSpinCowrie", 0);
			}
			if (PlayerPrefs.GetInt ("isSpinCowrie") == 0)
				return false;
			return true;
		}
		set {
			if (value == true)
				PlayerPrefs.SetInt ("isSpinCowrie", 1);
			else
				PlayerPrefs.SetInt ("isSpinCowrie", 0);
		}
	}

	[RPC]
	void DestroyCowrieRPC ()
	{

		GameObject[] objectWithTag;
		
		//find all the gameobjects with the tag
		objectWithTag = GameObject.FindGameObjectsWithTag ("cowrie");
		
		//itterate through them all
		for (var i = 0; i < objectWithTag.Length; i++) {
			
			// Destroys every object tagged cowrie, not only the copies that spin recorded.
			Destroy (objectWithTag [i]);
		}
	}

	[RPC]
	void SetPointText (int noOfPoints)
	{


		// Points 1 to 3 show pointSpriteArray[points - 1], and 4 or 8 show a toast instead of the
		// image. Any other value matches no case, so the image is shown with whatever sprite it
		// already had.
		bool isToShowImage = true;

		switch (noOfPoints) {

		case 1:			
			pointTextImage.GetComponent<Image> ().sprite = pointSpriteArray [0];
			AudioManager.Instance.PlayAudioClip ("1");
			break;
		case 2:
			pointTextImage.GetComponent<Image> ().sprite = pointSpriteArray [1];
			AudioManager.Instance.PlayAudioClip ("2");
			break;
		case 3:
			pointTextImage.GetComponent<Image> ().sprite = pointSpriteArray [2];
			AudioManager.Instance.PlayAudioClip ("3");
			break;
		case 4:			
			isToShowImage = false;	
			UiManager.Instance.ShowToast ("great");
			AudioManager.Instance.PlayAudioClip ("greate");
			break;
		case 8:
			isToShowImage = false;
			UiManager.Instance.ShowToast ("excellent");
			AudioManager.Instance.PlayAudioClip ("excellent");
			break;
		}		

		
		if (isToShowImage) {
			pointTextImage.SetActive (true);
		}
	}

}
