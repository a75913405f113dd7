/*
 * Lists servers found on the network while the join panel is shown. Listening runs only between
 * OnEnable and OnDisable, and Update drains every waiting announcement each frame. SetServerName
 * keeps unique name*ip*port strings, and SetServerDetail shows them on the item buttons, each
 * button named after its server's IP.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class JoinServerPanelScript : MonoBehaviour {

    public GridLayoutGroup serverListGrid;
    public GameObject[] serverListItem;

    private List<string> servers=new List<string>();
    private ServerDiscovery discovery=new ServerDiscovery();

    void OnEnable () {
        discovery.StartListening();
    }

    void OnDisable () {
        discovery.StopListening();
    }
	// Use this for initialization
	void Start () {
        BoardManager.Instance.IsRotateBoard=false;
	}

	// Update is called once per frame
	void Update () {
        string data;
        while((data=discovery.Receive())!=null) {
            SetServerName(data);
        }
	}

    void ClearServerList () {
        // Starts at 1, so the first item stays active even when no server is known.
        for(int i=1;i<serverListItem.Length;i++) {
            serverListItem[i].SetActive(false);
        }
    }
    void SetServerDetail () {

       ClearServerList();
       char[] splitter={'*'};
       // Servers beyond the number of item slots are kept in the list but not shown.
       for(int i=0;i<servers.Count && i<serverListItem.Length;i++) {
           string[] str=servers[i].Split(splitter);
            serverListItem[i].SetActive(true);
            serverListItem[i].GetComponentInChildren<Text>().text="Join "+str[0];
            serverListItem[i].name=string.Empty+str[1];
       }
    }

    public void SetServerName (string data) {
        char[] splitter={'*'};
        string[] str=data.Split(splitter);
        // Anything that does not split into exactly three parts, or was already seen, is dropped.
        if(str.Length==3 && !servers.Contains(data)) {
            servers.Add(data);
            SetServerDetail();
        }
    }
}
