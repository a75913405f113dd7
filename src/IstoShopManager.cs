/*
 * Keeps the player's shop state in PlayerPrefs. Unlocked cowries and tables are strings of '0' and
 * '1' flags, one per item index. The chosen cowrie and table are integer indices, and the hand
 * animation is stored as 0 or 1. Start seeds any missing key with only index 0 unlocked, then
 * applies the saved table material to the board; setting CurrentTableIndex swaps that material at
 * once. Purchase handlers reach this class through the static instance set in Awake.
 */
using UnityEngine;

public class IstoShopManager : MonoBehaviour
{

    private static IstoShopManager istoShop;
    // Use this for initialization
    void Start ()
    {
        // "100" unlocks item 0 and leaves items 1 and 2 locked; purchases turn on indices 1 and 2.
        if(!PlayerPrefs.HasKey("unloackedCowrie")){
             PlayerPrefs.SetString("unloackedCowrie","100");
        }
        if(!PlayerPrefs.HasKey("unloackedTable")){
             PlayerPrefs.SetString("unloackedTable","100");
        }
        if(!PlayerPrefs.HasKey("handAnimation")){
             PlayerPrefs.SetInt("handAnimation",0);
        }
        board.GetComponent<Renderer>().sharedMaterial=boardMaterials[CurrentTableIndex];

    }

    void Awake () {
        istoShop=this;

    }
    // Update is called once per frame
    void Update ()
    {
	
    }

    /// <summary>
    /// An index past the end of the stored string counts as locked. This includes a missing key,
    /// which reads as an empty string.
    /// </summary>
    bool IsUnlocked(int index,string name) {

        char[] str=PlayerPrefs.GetString(name).ToCharArray();
        if(index<str.Length)    {
            if(str[index]=='1') {
                return true;
            }else{
                return false;
            }
        } else{
            return false;
        }
       
    }
    void SetUnlocked(int index,string name) {
        char[] str=PlayerPrefs.GetString(name).ToCharArray();
        // An index beyond the string is ignored, so the flag string never grows. For example,
        // SetUnlocked(2) on "100" gives "101".
        if(index<str.Length)    {
            str[index]='1';
            PlayerPrefs.SetString(name,new string(str));
        } 
        Debug.Log(name+":"+PlayerPrefs.GetString(name));
    }

    public bool IsUnlockedCowrie (int index) {
        return IsUnlocked(index,"unloackedCowrie");
    }
    public void SetUnlockedCowrie (int index) {
        SetUnlocked(index,"unloackedCowrie");
    }
    
    public bool IsUnlockedTable (int index) {
        return IsUnlocked(index,"unloackedTable");
    }
    public void SetUnlockedTable (int index) {
        SetUnlocked(index,"unloackedTable");
    }


     public static IstoShopManager Instance {
        get {
            return istoShop;
        }
 
    }

     public int CurrentCowrieIndex {
        get {
            // A missing key is written as 0 the first time it is read.
            if(!PlayerPrefs.HasKey("cowrieIndex")){
                PlayerPrefs.SetInt("cowrieIndex",0);
            }
            return PlayerPrefs.GetInt("cowrieIndex");
        }
        set
        {
            PlayerPrefs.SetInt("cowrieIndex",value);
        }
 
    }
     public int CurrentTableIndex {
        get {
            if(!PlayerPrefs.HasKey("tableIndex")){
                PlayerPrefs.SetInt("tableIndex",0);
            }
            return PlayerPrefs.GetInt("tableIndex");
        }
        set
        {
            PlayerPrefs.SetInt("tableIndex",value);
            // The value must be a valid index into boardMaterials, because it is applied to the
            // board at once.
            board.GetComponent<Renderer>().sharedMaterial=boardMaterials[value];
        }
 
    }

     public bool IsHandAnimation {
        get {
            if(PlayerPrefs.GetInt("handAnimation")==1){
                return true;
            }else
            {
                return false;
            }
        }
        set
        {
            if(value){
                PlayerPrefs.SetInt("handAnimation",1);
            }else
            {
                PlayerPrefs.SetInt("handAnimation",0);
            }
        }
 
    }

    public Material[] cowrieMaterials;
    public Material[] boardMaterials;
    public GameObject board;

     public Material GetCurrentCowrieMaterial {
        get {
            // Indexes the material array with the saved index, so the index must stay within
            // cowrieMaterials.
            return cowrieMaterials[CurrentCowrieIndex];
        }
    }   
}
