/*
 * Plays the cowrie-spinning hand. In a network game it spawns the hand prefab on all connected
 * peers, turned to face the current player's seat; otherwise it just activates the local hand
 * object. Instance exposes the last-awakened copy.
 */
using UnityEngine;

public class SpinHandManager : MonoBehaviour
{

	#region Private Variables

    private static SpinHandManager spinHand;

	#endregion

	#region Public Variables

    public GameObject hand;
    public GameObject handPrefab;

	#endregion

    #region Monobehaviour Methods

    void Awake()
    {
        spinHand = this;
    }

    void Start()
    {

	}

	void Update()
    {
	}

	#endregion

    #region Public Method

    public void PlayHandAnim()
    {
        if (IstoNetworkManager.Instance.IsNetworkGame)
        {
            string tag = RoundManager.Instance.GetCurrentPlayerTag;
            float yAngle = 0f;
            // Seat rotations around Y are playerOne 90°, playerTwo 0°, playerThree -90° and
            // playerFour 180°; an unmatched tag keeps 0°.
            if (tag == RoundManager.Instance.GetPlayersTag[0])
            {
                yAngle = 90f;
            }
            else if (tag == RoundManager.Instance.GetPlayersTag[1])
            {
                yAngle = 0f;
            }
            else if (tag == RoundManager.Instance.GetPlayersTag[2])
            {
                yAngle = -90f;
            }
            else if (tag == RoundManager.Instance.GetPlayersTag[3])
            {
                yAngle = 180f;
            }
            // Spawned half a unit above the board centre, in the group given by NetworkGroup.Hand.
            Network.Instantiate(handPrefab, new Vector3(0, 0.5f, 0), Quaternion.Euler(new Vector3(0, yAngle, 0)), (int)NetworkGroup.Hand);
        }
        else
        {
            hand.SetActive(true);
        }
    }

	#endregion

    #region Public Properties

    public static SpinHandManager Instance
    { //static istance created because of easily access this script
        get 
        {
            return spinHand;
        }
    }
    #endregion
}
