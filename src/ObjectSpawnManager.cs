/*
 * Sets up a match's scene objects: on start it creates one copy of each of three service prefabs
 * unless an object with that prefab's tag already exists, and it spawns pawn prefabs for players,
 * locally or over the legacy Unity network. It also picks which player's camera is live, turns the
 * crown to match, and shows player icons, images and names. Player counts passed in here are
 * zero-based last indices, so a value of 1 means players 0 and 1. Name lists are written into the
 * shared player list held by IstoNetworkManager, and the UI text then reads them back from that
 * list.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectSpawnManager : MonoBehaviour {
	public GameObject inAppPurchaseManager;
	public GameObject chartBoost;
    public GameObject parseInstance;
    public GameObject parseDataInstance;
    /// <summary>
    /// Each array holds one player's pawn prefabs; index 0 to 3 in the spawn methods picks
    /// playerOne to playerFour.
    /// </summary>
    public GameObject[] playerOne; public GameObject[] playerTwo; public GameObject[] playerThree; public GameObject[] playerFour;
    public GameObject crown;
    public GameObject[] gameCamera;
    public GameObject[] playerIcon;
    public GameObject[] playerImages;
    public Text[] playerNamesText;

    private static ObjectSpawnManager objectSpawnInstance;

    /// <summary>
    /// Set in Awake, so it points at the most recently awakened instance and is null before any
    /// Awake has run.
    /// </summary>
    public static ObjectSpawnManager Instance
    {
        get
        {
            return objectSpawnInstance;
        }
    }
    // Use this for initialization
	void Awake () {
        objectSpawnInstance = this;
	}
	void Start () {

        // Each tag check stops a second copy from being created when an object with that tag is
        // already in the scene.
        if(GameObject.FindGameObjectWithTag("IAP")==null)
        Instantiate(inAppPurchaseManager);
        
        if(GameObject.FindGameObjectWithTag("chartboost")==null)
        Instantiate(chartBoost);

        if (GameObject.FindGameObjectWithTag("parse") == null)
            Instantiate(parseInstance);
	}
	
	// Update is called once per frame
	void Update () {
	}
    public void InstantiatePlayerPawnInNetwork(int playerIndex) {
     GameObject[] tempPlayerPawn=null;
        if (playerIndex == 0) {
            tempPlayerPawn = playerOne;
        } else if (playerIndex == 1) {
            tempPlayerPawn = playerTwo;
        } else if (playerIndex == 2) {
            tempPlayerPawn = playerThree;
        } else if (playerIndex == 3) {
            tempPlayerPawn = playerFour;
        }

        for (int i = 0; i < tempPlayerPawn.Length; i++) {
            // Each prefab is spawned at the origin over the network, with playerIndex passed as
            // the network group.
            Network.Instantiate(tempPlayerPawn[i],new Vector3(0, 0, 0), Quaternion.identity,playerIndex);
        }
    }
    public void InstantiatePlayerPawn(int noOfPlayer) {
        // Runs from 0 through noOfPlayer inclusive, so noOfPlayer 2 spawns the pawns of three
        // players.
        for (int i = 0; i <= noOfPlayer; i++) {
            GameObject[] tempPlayerPawn = null;
            if (i == 0) {
                tempPlayerPawn = playerOne;
            } else if (i == 1) {
                tempPlayerPawn = playerTwo;
            } else if (i == 2) {
                tempPlayerPawn = playerThree;
            } else if (i == 3) {
                tempPlayerPawn = playerFour;
            }

            // Exactly four prefabs are taken from each player's array, while the network version
            // uses the array's length.
            for (int j = 0; j < 4; j++) {
                Instantiate(tempPlayerPawn[j],new Vector3(0, 0, 0), Quaternion.identity);
            }
        }
    }
    public void RotateBoardAsPerPlayer(string playerTag) {
        // The four tags select cameras 0 to 3 and crown yaws of 180, 90, 0 and 270 degrees; any
        // other tag changes neither, but the icons are still refreshed.
        if (playerTag == "playerOne") {
            ActiveCamera(0);
            crown.transform.rotation = Quaternion.Euler(0, 180, 0);
        } else if (playerTag == "playerTwo") {
            ActiveCamera(1);
            crown.transform.rotation = Quaternion.Euler(0, 90, 0);
        } else if (playerTag == "playerThree") {
            ActiveCamera(2);
            crown.transform.rotation = Quaternion.Euler(0, 0, 0);
        } else if (playerTag == "playerFour") {
            ActiveCamera(3);
            crown.transform.rotation = Quaternion.Euler(0, 270, 0);
        }
        ActivePlayerIcon(IstoNetworkManager.Instance.NumberOfPlayer);
    }

	public void RotateChildPawns(float y){
		string[] tags=new string[]{"playerOne","playerTwo","playerThree","playerFour"};
		for(int i=0;i<tags.Length;i++){
			GameObject[] children=GameObject.FindGameObjectsWithTag(tags[i]);
			for(int j=0;j<children.Length;j++){
				// Rotate with an axis and an angle turns about the object's local up axis by y
				// degrees, for every object carrying any of the four player tags.
				children[j].transform.Rotate(Vector3.up,y);
			}
		}
	}

	public void ActiveCamera(int cameraIndex){
		// Enables only the camera at cameraIndex; an index outside the array disables every
		// camera.
		for(int i=0;i<gameCamera.Length;i++){
			if(cameraIndex==i){
				gameCamera[i].SetActive(true);
			}else{
				gameCamera[i].SetActive(false);
			}
		}
	}

    public void ActivePlayerIcon(int noOfPlayer) {
        // All four icons are hidden first, so lowering the count also hides icons left on earlier;
        // then icons 0 through noOfPlayer are shown.
        for (int i = 0; i < 4; i++) {
            playerIcon[i].SetActive(false);
        }
        for (int i = 0; i <= noOfPlayer; i++) {
            playerIcon[i].SetActive(true);
        }
    }
    public void ActivePlayerNameAndImageForStandAlonGame(int noOfPlayer) {
        // The shared list is cleared so names from an earlier game are not kept, then refilled
        // with one tag per player in seat order.
        if (IstoNetworkManager.Instance.GetPlayerList.Count > 0)
            IstoNetworkManager.Instance.GetPlayerList.Clear();
       
        for (int i= 0; i <= noOfPlayer; i++) 
            IstoNetworkManager.Instance.GetPlayerList.Add(RoundManager.Instance.GetPlayersTag[i]);

        // Image and label i show entry i of the list just built.
        for (int i = 0; i <= noOfPlayer; i++) {
            playerImages[i].SetActive(true);
            playerNamesText[i].text=IstoNetworkManager.Instance.GetPlayerList[i];
        }

    }

    public void ActivePlayerNameAndImageForCPUGame(int noOfPlayer) {
        // Seat 0 gets MyPlayer and seats 1 to 3 get fixed computer-player names.
        string[] tempNames = new string[] { "MyPlayer", "ISTO-1", "ISTO-2", "ISTO-3" };

        if (IstoNetworkManager.Instance.GetPlayerList.Count > 0)
            IstoNetworkManager.Instance.GetPlayerList.Clear();

        for (int i = 0; i <= noOfPlayer; i++) 
            IstoNetworkManager.Instance.GetPlayerList.Add(tempNames[i]);

        for (int i = 0; i <= noOfPlayer; i++) {
            playerImages[i].SetActive(true);
            playerNamesText[i].text = IstoNetworkManager.Instance.GetPlayerList[i];
        }

    }


}
