// Stand-in for the Soomla store plug-in's StoreEvents: the six events the game's purchase manager
// subscribes. OnItemPurchased is never raised, as nothing can be paid for here. Handlers on game
// objects destroyed since (a scene or engine reset in the same process) are passed over.
using System;
using System.Collections.Generic;

namespace Soomla.Store {
	public static class StoreEvents {
		public static event Action<string> OnUnexpectedErrorInStore;
#pragma warning disable 67
		public static event Action<PurchasableVirtualItem, string> OnItemPurchased;
#pragma warning restore 67
		public static event Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
		public static event Action OnRestoreTransactionsStarted;
		public static event Action<bool> OnRestoreTransactionsFinished;
		public static event Action OnSoomlaStoreInitialized;

		internal static void UnexpectedErrorInStore(string message) {
			foreach (Action<string> handler in Live(OnUnexpectedErrorInStore)) handler(message);
		}

		internal static void MarketPurchaseCancelled(PurchasableVirtualItem item) {
			foreach (Action<PurchasableVirtualItem> handler in Live(OnMarketPurchaseCancelled)) handler(item);
		}

		internal static void RestoreTransactionsStarted() {
			foreach (Action handler in Live(OnRestoreTransactionsStarted)) handler();
		}

		internal static void RestoreTransactionsFinished(bool success) {
			foreach (Action<bool> handler in Live(OnRestoreTransactionsFinished)) handler(success);
		}

		internal static void SoomlaStoreInitialized() {
			foreach (Action handler in Live(OnSoomlaStoreInitialized)) handler();
		}

		private static IEnumerable<T> Live<T>(T handlers) where T : Delegate {
			if (handlers == null) {
				yield break;
			}
			foreach (Delegate handler in handlers.GetInvocationList()) {
				if (handler.Target is UnityEngine.Object target && target == null) {
					continue;
				}
				yield return (T)handler;
			}
		}
	}
}
