/*
 * Shop panel whose button labels carry the purchase state. RefreshShopStastitics sets each cowrie,
 * table and hand-animation label to "Buy", "Use" or "Selected" from IstoShopManager and
 * CowrieManager, and each click handler branches on that label. "Buy" records the stat, starts a
 * store purchase and shows the progress panel; "Use" changes the current selection; "Selected"
 * does nothing. Every handler ends by refreshing, so the labels follow the new state.
 */
using UnityEngine;
using Soomla.Store;
using Soomla.AssetsExample;
using UnityEngine.UI;

public class ShopPanelScript : MonoBehaviour
{

    #region Private Variables

    private static ShopPanelScript istoShopPanel;
    /// <summary>
    /// Cached in Start and null until then.
    /// </summary>
    private IstoShopManager istoShop;

    #endregion

    #region Public Variables

    /// <summary>
    /// A label's index matches the index passed to IsUnlockedCowrie, CurrentCowrieIndex and the
    /// click handler.
    /// </summary>
    public Text[] cowrieButtonsText;
    public Text[] tableButtonText;
    public GameObject noAdsButton;
    public Text handAnimText;

    #endregion

    #region Monobehavior Methods

    void Awake()
    {
        istoShopPanel = this;
    }

    void Start()
    {
        istoShop = IstoShopManager.Instance;
        RefreshShopStastitics();
        // Start runs once, so rotation is turned off only on the panel's first activation.
        BoardManager.Instance.IsRotateBoard = false;
    }

    void Update()
    {
    }

    void OnEnable()
    { //Event call when shop panel active
        // OnEnable runs before Start on the first activation, when istoShop is still null; Start
        // does that first refresh instead.
        if (istoShop != null)
        {
            RefreshShopStastitics();
        }
    }

    #endregion

    #region Public Method

    public void RefreshShopStastitics()
    {
        //refresh all buy/used button status
        for (int i = 0; i < cowrieButtonsText.Length; i++)
        {
            if (istoShop.IsUnlockedCowrie(i))
            { //checking cowrie is purchase or not
                cowrieButtonsText[i].text = "Use";
            }
            else
            {
                cowrieButtonsText[i].text = "Buy";
            }
        }

        for (int i = 0; i < tableButtonText.Length; i++)
        { //checking table is purchase or not
            if (istoShop.IsUnlockedTable(i))
            {
                tableButtonText[i].text = "Use";
            }
            else
            {
                tableButtonText[i].text = "Buy";
            }
        }

        if (istoShop.IsHandAnimation)
        { //checking hand animation is purchase or not
            handAnimText.text = "Use";
        }
        else
        {
            handAnimText.text = "Buy";
        }

        // The button is only ever hidden here, so once ads are removed it stays hidden.
        if (!GoogleAdsManager.Instance.IsEnableAdvertisement)
        {  //if Ads is remove then disable abs button in shop panel
            noAdsButton.SetActive(false);
        }

        // refresh "selected" text acording to boolean variable
        cowrieButtonsText[istoShop.CurrentCowrieIndex].text = "Selected";
        // Set after the Buy/Use pass, so the current items override their labels and leave one
        // "Selected" per group. Each current index must lie within its label array.
        tableButtonText[istoShop.CurrentTableIndex].text = "Selected";

        if (CowrieManager.Instance.IsSpinCowrie)
        {
            // Spinning enabled overrides the hand label, whatever the purchase state.
            handAnimText.text = "Selected";
        }
    }

    public void OnTableBuyButtonClick(int index)
    {

        // Clicking the already selected item plays no sound.
        if (tableButtonText[index].text != "Selected")
        {
            AudioManager.Instance.PlayAudioClip("click");
        }

        if (tableButtonText[index].text == "Buy")
        {
            ParseDataManager.Instance.IncrementColumnValue(ParseDataManager.ISTO_TABLE.BuyButtonClick);
            // Only indexes 1 and 2 map to store items here.
            if (index == 1)
            {
                StoreInventory.BuyItem(MyIAPAssets.TABLE_YELLOW_PACK.ItemId); //yellow Table

            }
            if (index == 2)
            {
                StoreInventory.BuyItem(MyIAPAssets.TABLE_GREEN_PACK.ItemId); // green Table

            }
            // The labels are refreshed right after this and stay "Buy" until the purchase is
            // recorded as unlocked.
            UiManager.Instance.IsEnableProgressPanel = true;

        }
        else if (tableButtonText[index].text == "Use")
        {
            // Selecting a table only changes the index; the refresh below moves the "Selected"
            // label to it.
            istoShop.CurrentTableIndex = index;
        }
        else if (tableButtonText[index].text == "Selected")
        {

        }
        RefreshShopStastitics();
    }

    public void OnCowriBuyButtonClick(int index)
    { //cowri packs buy button

        if (cowrieButtonsText[index].text != "Selected")
        {
            AudioManager.Instance.PlayAudioClip("click");
        }

        if (cowrieButtonsText[index].text == "Buy")
        {
            ParseDataManager.Instance.IncrementColumnValue(ParseDataManager.ISTO_TABLE.BuyButtonClick);
            // Only indexes 1 and 2 start a purchase, while the progress panel is shown in every
            // "Buy" case.
            if (index == 1)
            {
                StoreInventory.BuyItem(MyIAPAssets.COWRIE_GOLDEN_PACK.ItemId);  //golden cowries
            }
            if (index == 2)
            {
                StoreInventory.BuyItem(MyIAPAssets.COWRIE_GREEN_PACK.ItemId);  //green cowries
            }
            UiManager.Instance.IsEnableProgressPanel = true;

        }
        else if (cowrieButtonsText[index].text == "Use")
        {
            istoShop.CurrentCowrieIndex = index;
        }
        else if (cowrieButtonsText[index].text == "Selected")
        {

        }
        RefreshShopStastitics();
    }

    public void OnHandAnimationBuyButtonClick()
    { //Hand Animation pack button

        if (handAnimText.text != "Selected")
        {
            AudioManager.Instance.PlayAudioClip("click");
        }

        if (handAnimText.text == "Buy")
        {
            ParseDataManager.Instance.IncrementColumnValue(ParseDataManager.ISTO_TABLE.BuyButtonClick);
            StoreInventory.BuyItem(MyIAPAssets.SPIN_HAND_PACK.ItemId);  // Spining Hand Animation
            UiManager.Instance.IsEnableProgressPanel = true;

        }
        else if (handAnimText.text == "Use")
        {
            // Turning spinning on makes the refresh label the hand animation "Selected".
            CowrieManager.Instance.IsSpinCowrie = true;
        }
        else if (handAnimText.text == "Selected")
        {

        }
        RefreshShopStastitics();
    }

    public void OnNoAdsButtonClick()
    { //no Ads pack button

        // There is no label check here; the button is hidden once ads are disabled.
        ParseDataManager.Instance.IncrementColumnValue(ParseDataManager.ISTO_TABLE.BuyButtonClick);
        AudioManager.Instance.PlayAudioClip("click");
        StoreInventory.BuyItem(MyIAPAssets.NO_ADS_PACK.ItemId);   //no Ads pack

        UiManager.Instance.IsEnableProgressPanel = true;
    }

    public void OnBackButtonClick()
    {
        AudioManager.Instance.PlayAudioClip("back");
        UiManager.Instance.IsEnableShopPanel = false;
        // When the shop was opened from gameplay, closing just clears that flag and returns to the
        // game instead of the start-up panel.
        if (!UiManager.Instance.IsEnableFromGamePlay)
        {
            UiManager.Instance.IsEnableStartUpPanel = true;

        }
        else
        {
            UiManager.Instance.IsEnableFromGamePlay = false;
        }
    }

    #endregion

    #region Public Propertise

    public static ShopPanelScript Instance
    { //call by other script

        get
        {
            return istoShopPanel;
        }
    }
    #endregion

}
