// Stand-in for the Soomla store plug-in's asset types: only the constructors and members the game's
// store assets and purchase handlers use.
namespace Soomla.Store {
	public interface IStoreAssets {
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}

	public class PurchaseWithMarket {
		public PurchaseWithMarket(string productId, double price) {
			ProductId = productId;
			Price = price;
		}

		internal string ProductId { get; private set; }
		internal double Price { get; private set; }
	}

	public class VirtualCurrency {
		/// <summary>
		/// The name and description are dropped here, unlike Soomla, where an item keeps them.
		/// </summary>
		public VirtualCurrency(string name, string description, string itemId) {
			ItemId = itemId;
		}

		public string ItemId { get; private set; }
	}

	public class PurchasableVirtualItem {
		public PurchasableVirtualItem(string name, string description, string itemId, PurchaseWithMarket purchaseType) {
			Name = name;
			ItemId = itemId;
			PurchaseType = purchaseType;
		}

		public string ItemId { get; private set; }
		internal string Name { get; private set; }
		internal PurchaseWithMarket PurchaseType { get; private set; }
	}

	public abstract class VirtualGood : PurchasableVirtualItem {
		protected VirtualGood(string name, string description, string itemId, PurchaseWithMarket purchaseType)
			: base(name, description, itemId, purchaseType) {
		}
	}

	// Bought once and owned for good: its balance is 0 or 1.
	public class LifetimeVG : VirtualGood {
		public LifetimeVG(string name, string description, string itemId, PurchaseWithMarket purchaseType)
			: base(name, description, itemId, purchaseType) {
		}
	}

	/// <summary>
	/// Empty here; Soomla's pack names a currency, an amount and a price.
	/// </summary>
	public class VirtualCurrencyPack {
	}

	public class VirtualCategory {
	}
}
