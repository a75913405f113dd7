/*
 * Shows a short game log and a title. In a network game each change goes to every peer by buffered
 * RPC; otherwise it is applied locally.
 */
using UnityEngine;
using UnityEngine.UI;

public class LogPanelUiManager : MonoBehaviour {

    public GameObject logItem;
    public GridLayoutGroup logGrid;
    public Text logTitleText;
    private static LogPanelUiManager logPanel;
    private NetworkView network;

	// Use this for initialization
	void Awake () {
         logPanel=this;

	}
    void Start () {
        network=GetComponent<NetworkView>();
    }

	// Update is called once per frame
	void Update () {
	
	}

     public void SetLog (string logText) {
        // IsNetworkGame picks the route. AllBuffered also replays the log to peers that connect
        // later.
        if(IstoNetworkManager.Instance.IsNetworkGame)
        {
             network.RPC("SetLogRPC",RPCMode.AllBuffered, logText);
        }else {
             SetLogRPC(logText);
        }
       

    }
    [RPC]
     public void SetLogRPC (string logText) {
        // The grid's own transform counts among the results, so more than 4 means the old entries
        // are cleared before the new one is added.
        Transform[] child=logGrid.GetComponentsInChildren<Transform>();
        if(child.Length>4)  {
           ClearLog(child);
        }
        GameObject l=(GameObject)Instantiate(logItem);
        l.GetComponent<Text>().text=logText;
        l.transform.SetParent(logGrid.transform);
        // Resets the scale to 1 after parenting, since SetParent keeps world scale by default.
        l.transform.localScale=new Vector3(1,1,1);
        l.SetActive(true);
    }
    
    public void SetLogTitle (string title) {
        if(IstoNetworkManager.Instance.IsNetworkGame)
        {
             network.RPC("SetLogTitleRPC",RPCMode.AllBuffered,title);
        }else{
            SetLogTitleRPC(title);
        }
    }
    
    [RPC]
    public void SetLogTitleRPC (string logTitle) {
        logTitleText.text=logTitle;
        // A new title also clears the entries.
        ClearLog();
    }

     public void ClearLog (Transform[] childs) {
            // Starts at 1 to spare the grid's own transform.
            for(int i=1;i<childs.Length;i++) {
               Destroy(childs[i].gameObject);
            }
    } 

     public void ClearLog () {
            Transform[] childs=logGrid.GetComponentsInChildren<Transform>();
            for(int i=1;i<childs.Length;i++) {
               Destroy(childs[i].gameObject);
            }
    } 
        public static LogPanelUiManager Instance {
        get {
            return logPanel;
        }
    }

}
