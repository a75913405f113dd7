using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Parse;

public class ParseDataManager : MonoBehaviour {
    public static class ISTO_TABLE {
        public static string GameOpen = "GameOpen";
        public static string GameOverPanel = "GameOverPanel";
        public static string ShopPanel = "ShopPanel";
        public static string AboutUsPanel = "AboutUsPanel";
        public static string MoreAppsPanel = "MoreAppsPanel";
        public static string HowToPlayPanel = "HowToPlayPanel";
        public static string SinglePlayer = "SinglePlayer";
        public static string MultiPlayer = "MultiPlayer";
        public static string NetworkGame = "NetworkGame";
        public static string GameStatusPanel = "GameStatusPanel";
        public static string BuyButtonClick = "BuyButtonClick";
    }

    private static ParseDataManager parseDataInstance;
    private static ParseObject parseObject;
     
    private bool isSave, isAlreadyExitst;
    public static ParseDataManager Instance {
        get {
            return parseDataInstance;
        }
    }
    private static string todaysDate = String.Empty;
    void Awake() {
        todaysDate= string.Format("{0:yyyy-MM-dd}", System.DateTime.Now);
        parseDataInstance = this;
        ParsePush.ParsePushNotificationReceived += (sender, args) => {
#if UNITY_ANDROID
            AndroidJavaClass javaClass = new AndroidJavaClass("com.parse.ParseUnityHelper");
            AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
            javaClass.CallStatic("handleParsePushNotificationReceived", activity, args.StringPayload);
#endif
            ParseInstallation.CurrentInstallation.SaveAsync();
        };
    }
    void Start () {
        GetInstance();
	}
	
	void Update () {
	
	}

    void OnDisable() {
        UpdateParseObject();
    }

    public void GetInstance() {
        todaysDate = string.Format("{0:yyyy-MM-dd}", System.DateTime.Now);
        parseObject = null;

        bool isExists = false;
        var query = ParseObject.GetQuery("IstoPageCounter").WhereEqualTo("Date",todaysDate);
        query.FindAsync().ContinueWith(t =>
        {
            IEnumerable<ParseObject> results = t.IsFaulted || t.IsCanceled ? new List<ParseObject>() : t.Result;
            foreach (var singleData in results) {
                  parseObject = singleData;
                  isAlreadyExitst = true;
                  break;
            }
            if (parseObject == null)
            {
                    CreateNewParseObject();
            } 
        });
        StartCoroutine("ChekIsAlreadyExists");
    }

    IEnumerator ChekIsAlreadyExists() {
        bool isStop = false;
        while (!isStop) {
            if (isAlreadyExitst) { isStop = true; }
            else if (isSave) { isStop = true; }
            yield return new WaitForSeconds(1f);
        }
        if (isSave)
            SaveParseObject();
        if (isAlreadyExitst)
            IncrementColumnValue(ISTO_TABLE.GameOpen);
    }

    void CreateNewParseObject() {
        parseObject = new ParseObject("IstoPageCounter");
        parseObject[ISTO_TABLE.GameOpen] = 1;
        parseObject[ISTO_TABLE.GameOverPanel] = 0;
        parseObject[ISTO_TABLE.ShopPanel] = 0;
        parseObject[ISTO_TABLE.AboutUsPanel] = 0;
        parseObject[ISTO_TABLE.MoreAppsPanel] = 0;
        parseObject[ISTO_TABLE.HowToPlayPanel] = 0;
        parseObject[ISTO_TABLE.GameStatusPanel] = 0;
        parseObject[ISTO_TABLE.SinglePlayer] = 0;
        parseObject[ISTO_TABLE.MultiPlayer] = 0;
        parseObject[ISTO_TABLE.NetworkGame] = 0;
        parseObject[ISTO_TABLE.BuyButtonClick] = 0;
        parseObject["Date"] = todaysDate;
        isSave = true;
    }
    public  void SaveParseObject() {
        if (parseObject != null)
            parseObject.SaveAsync();
    }
    public void UpdateParseObject() {
        if (parseObject != null) {
            parseObject.SaveAsync().ContinueWith(t => {
                parseObject.SaveAsync();
            });
        }
    }

    public void IncrementColumnValue(string tableField) {
        if (parseObject != null) {
            parseObject.Increment(tableField);
            parseObject.SaveAsync();
        }
    }


}
