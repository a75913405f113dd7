// Stand-in for the Soomla store plug-in's SoomlaStore and StoreInventory. There is no market to pay in
// here, so every purchase is cancelled and every balance is 0, unless a test gives an item by its own
// call (StoreInventory.GiveItem). Nothing else marks an item paid.
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store {
	public static class SoomlaStore {
		private static readonly Dictionary<string, PurchasableVirtualItem> goods = new Dictionary<string, PurchasableVirtualItem>();

		// A new start of the store: it knows the assets' goods, and holds no balances.
		public static void Initialize(IStoreAssets storeAssets) {
			goods.Clear();
			StoreInventory.ClearBalances();
			foreach (VirtualGood good in storeAssets.GetGoods()) {
				goods[good.ItemId] = good;
			}
			Debug.Log("[store] initialized with " + goods.Count + " goods");
			StoreEvents.SoomlaStoreInitialized();
		}

		// Restores what the market says is owned: the balances the stand-in holds.
		public static void RefreshInventory() {
			Debug.Log("[store] restoring purchases");
			StoreEvents.RestoreTransactionsStarted();
			StoreEvents.RestoreTransactionsFinished(true);
		}

		internal static PurchasableVirtualItem FindItem(string itemId) {
			PurchasableVirtualItem item;
			goods.TryGetValue(itemId, out item);
			return item;
		}
	}

	public static class StoreInventory {
		private static readonly Dictionary<string, int> balances = new Dictionary<string, int>();

		// The market answers on the next frame, as a real one answers after its own screen: the game
		// opens its progress panel after asking, and the answer closes it.
		public static void BuyItem(string itemId) {
			new GameObject("storeMarket").AddComponent<MarketAnswer>().itemId = itemId;
		}

		internal static void Answer(string itemId) {
			PurchasableVirtualItem item = SoomlaStore.FindItem(itemId);
			if (item == null) {
				StoreEvents.UnexpectedErrorInStore("No store item with id " + itemId);
				return;
			}
			Debug.Log("[store] " + item.Name + " (" + item.PurchaseType.ProductId + ", " + item.PurchaseType.Price
				+ "): no market to pay in, purchase cancelled");
			StoreEvents.MarketPurchaseCancelled(item);
		}

		public static int GetItemBalance(string itemId) {
			int balance;
			balances.TryGetValue(itemId, out balance);
			return balance;
		}

		// For tests only: owns the item (balance 1) without a purchase, as a restore would find it.
		public static void GiveItem(string itemId) {
			balances[itemId] = 1;
		}

		internal static void ClearBalances() {
			balances.Clear();
		}
	}

	internal class MarketAnswer : MonoBehaviour {
		internal string itemId;

		void Start() {
			StoreInventory.Answer(itemId);
			Destroy(gameObject);
		}
	}
}
