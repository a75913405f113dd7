/*
 * Connects the Soomla store to the game's unlocks. Start keeps this object across scene loads and
 * subscribes every handler to StoreEvents before it calls SoomlaStore.Initialize, so events raised
 * during initialization already have listeners. A purchase, or a successful restore, turns each
 * known item into one effect: an unlock in IstoShopManager, or ads switched off in
 * GoogleAdsManager. Every handler that ends a store operation (purchase, restore, cancel or error)
 * hides the progress panel. Purchase and restore also refresh the shop panel when it is open.
 */
using UnityEngine;
using Soomla.Store;
using Soomla.AssetsExample;

public class InAppPurchaseManager : MonoBehaviour {

// Use this for initialization
void Start () {
        // Keeps the object alive across scene loads, so the handlers subscribed below stay
        // attached to a living object.
        DontDestroyOnLoad (gameObject);
        StoreEvents.OnUnexpectedErrorInStore += onUnexpectedErrorInStore;
        StoreEvents.OnItemPurchased += OnItemPurchased;
        StoreEvents.OnMarketPurchaseCancelled+=onMarketPurchaseCancelled;
        StoreEvents.OnRestoreTransactionsStarted+=onRestoreTransactionsStarted;
        StoreEvents.OnRestoreTransactionsFinished+=onRestoreTransactionsFinished;
        StoreEvents.OnSoomlaStoreInitialized += OnSoomlaStoreInitialized;
        SoomlaStore.Initialize(new MyIAPAssets());
}

// Update is called once per frame
void Update () {
	
}

public void OnSoomlaStoreInitialized () {
        Debug.Log("Soomla Store Initialized");
}

public void OnItemPurchased(PurchasableVirtualItem pvi,string extra)
{
        // Items are matched by ItemId against the MyIAPAssets definitions. An unknown ID unlocks
        // nothing but still refreshes the shop and hides the progress panel. Cowrie and table
        // indices start at 1 because IstoShopManager marks index 0 unlocked from the start.
        if(pvi.ItemId==MyIAPAssets.NO_ADS_PACK.ItemId) {
            GoogleAdsManager.Instance.IsEnableAdvertisement=false;
        }else if(pvi.ItemId==MyIAPAssets.COWRIE_GOLDEN_PACK.ItemId) {
            IstoShopManager.Instance.SetUnlockedCowrie(1);
        }else if(pvi.ItemId==MyIAPAssets.COWRIE_GREEN_PACK.ItemId) {
           IstoShopManager.Instance.SetUnlockedCowrie(2);
        }else if(pvi.ItemId==MyIAPAssets.TABLE_YELLOW_PACK.ItemId) {
           IstoShopManager.Instance.SetUnlockedTable(1);
        }else if(pvi.ItemId==MyIAPAssets.TABLE_GREEN_PACK.ItemId) {
           IstoShopManager.Instance.SetUnlockedTable(2);
        }else if(pvi.ItemId==MyIAPAssets.SPIN_HAND_PACK.ItemId) {
           IstoShopManager.Instance.IsHandAnimation=true;
        }
        if (UiManager.Instance.IsEnableShopPanel) {
            ShopPanelScript.Instance.RefreshShopStastitics();
        }
        UiManager.Instance.IsEnableProgressPanel=false;
}

public void onMarketPurchaseCancelled(PurchasableVirtualItem pvi){
    Debug.Log("Market Purchasing Faild..");
    UiManager.Instance.IsEnableProgressPanel=false;
}

public void onRestoreTransactionsStarted () {
    Debug.Log("Restore Transaction started");
}

public void onRestoreTransactionsFinished (bool success) {
    if(success)   {
        Debug.Log("Restore Transaction successfull");

        // A lifetime good that is owned has a balance of exactly 1. Each check is independent, so
        // one restore can bring back several items at once.
        if(StoreInventory.GetItemBalance(MyIAPAssets.NO_ADS_PACK.ItemId)==1) {
            GoogleAdsManager.Instance.IsEnableAdvertisement=false;
        }
        if(StoreInventory.GetItemBalance(MyIAPAssets.COWRIE_GOLDEN_PACK.ItemId)==1) {
            IstoShopManager.Instance.SetUnlockedCowrie(1);
        }
        if(StoreInventory.GetItemBalance(MyIAPAssets.COWRIE_GREEN_PACK.ItemId)==1) {
            IstoShopManager.Instance.SetUnlockedCowrie(2);
        }
        if(StoreInventory.GetItemBalance(MyIAPAssets.TABLE_YELLOW_PACK.ItemId)==1) {
            IstoShopManager.Instance.SetUnlockedTable(1);
        }
        if(StoreInventory.GetItemBalance(MyIAPAssets.TABLE_GREEN_PACK.ItemId)==1) {
            IstoShopManager.Instance.SetUnlockedTable(2);
        }
        if(StoreInventory.GetItemBalance(MyIAPAssets.SPIN_HAND_PACK.ItemId)==1) {
            IstoShopManager.Instance.IsHandAnimation=true;
        }
    }
    // Runs whether or not the restore succeeded, so a failed restore still closes the progress
    // panel.
    if (UiManager.Instance.IsEnableShopPanel) {
        ShopPanelScript.Instance.RefreshShopStastitics();
    }
    UiManager.Instance.IsEnableProgressPanel=false;
}

public void onUnexpectedErrorInStore (string message) {
     Debug.Log(message);
    UiManager.Instance.IsEnableProgressPanel=false;
}

}
