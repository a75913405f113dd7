using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadMoreApps : MonoBehaviour {

    private List<string> appNames=new List<string>();
    private Dictionary<string,Dictionary<string,string>> appDataDictionary=new Dictionary<string,Dictionary<string,string>>();
    private static LoadMoreApps loadMoreAppInstance;
    public string webServiceUrl="http://elvitrodev.com/elvitroapps/rest_api/get_more_apps?AppID=3";
	// Use this for initialization
	void Awake () {
        loadMoreAppInstance=this;
	
	}
	void Start () {
        StartCoroutine(LoadWebServiceData(webServiceUrl));
    }

	// Update is called once per frame
	void Update () {
	
	}

    IEnumerator LoadWebServiceData (string url) {
        WWW webclient =new WWW(url);
        yield return webclient;
        ExtrackToJSON(webclient.text);
    }

   
    void ExtrackToJSON (string json) {
        // An empty or unparsable reply gives a count of zero, and a reply without Data has no list,
        // so nothing is added.
        JSONObject j = new JSONObject(json);
        if(j.Count>0 && j.GetField("Data")!=null)
        {
            JSONObject jsonObject=j.GetField("Data");
            char[] data={'"'};

            foreach(JSONObject jo in jsonObject.list) {
                List<string> keys =jo.keys;
                Dictionary<string,string> dataDictionary=new Dictionary<string,string>();
                foreach(string key in keys) {

                    // ToString on a JSON string value keeps its quotes, so they are trimmed from
                    // both keys and values.
                    dataDictionary.Add(key.Trim ( data ),jo.GetField(key).ToString().Trim(data));
                }
                string appName=jo.GetField("AppName").ToString().Trim(data);
                // A repeated AppName is skipped, so the first entry of that name stays.
                if(!appDataDictionary.ContainsKey(appName)) {
                    appDataDictionary.Add(appName,dataDictionary);
                    appNames.Add(appName);
                }

            }
        }

    }

    public  static LoadMoreApps GetLoadMoreAppInstance {
        get {
            return loadMoreAppInstance;
        }
    }

    public Dictionary<string,Dictionary<string,string>> GetAppList {
        get {
            return appDataDictionary;
        }
    }

    public List<string> GetAppNames {
        get {
            return appNames;
        }
    }

}
