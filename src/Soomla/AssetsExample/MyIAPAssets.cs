/*
 * Defines the store catalogue handed to SoomlaStore.Initialize. It holds one currency and six
 * lifetime goods, each bought with real money through the market; currency packs and categories
 * are empty. Each good pairs a Soomla item ID with a market product ID given to its
 * PurchaseWithMarket. InAppPurchaseManager matches purchases and restored balances by the item ID.
 */
using System;
using Soomla.Store;
using Soomla.AssetsExample;

namespace Soomla.AssetsExample {
	public class MyIAPAssets : IStoreAssets {
		/**
		 * see parent
		 */
		public int GetVersion() {
			return 0;
		}
		
		/**
		 * see parent
		 */
		public VirtualCurrency[] GetCurrencies() {
			// The only currency; no good here is priced in it.
			return new VirtualCurrency[]{COIN_CURRENCY};
		}
		
		/**
		 * see parent
		 */
		public VirtualGood[] GetGoods() {
			// Every good the store registers. InAppPurchaseManager reads balances on restore only
			// for these six.
			return new VirtualGood[] {COWRIE_GOLDEN_PACK, COWRIE_GREEN_PACK,SPIN_HAND_PACK,TABLE_GREEN_PACK,TABLE_YELLOW_PACK,NO_ADS_PACK};
		}
		
		/**
		 * see parent
		 */
		public VirtualCurrencyPack[] GetCurrencyPacks() {
			// Returns empty arrays rather than null for the unused groups.
			return new VirtualCurrencyPack[0];
		}

		/**
		 * see parent
		 */
		public VirtualCategory[] GetCategories() {
			return new VirtualCategory[0];
		}


		/** Static Final Members **/

		public const string NO_ADS_PRODUCT_ID = "noads";
        
        /// <summary>
        /// Market product IDs passed to PurchaseWithMarket. Each differs from its good's item ID,
        /// except COWRIE_GREEN, which serves as both.
        /// </summary>
        public const string COWRIE_GOLDEN="cowriegolden";
        public const string COWRIE_GREEN="cowrie_green";
        public const string SPIN_HAND="spinhand";
        public const string TABLE_YELLOW="tableyellow";
        public const string TABLE_GREEN="tablegreen";


		/// <summary>
		/// Item ID of the single currency.
		/// </summary>
		public const string COIN_CURRENCY_ITEM_ID = "$";

		/** Virtual Currencies **/
		
		public static VirtualCurrency COIN_CURRENCY = new VirtualCurrency(
		                                                                  "diamonds",                         // Name
		                                                                  "",                               // Description
		                                                                  COIN_CURRENCY_ITEM_ID             // Item ID
		                                                                  );
    
         /// <summary>
         /// A lifetime good is owned once and kept, which is why the restore handler checks for a
         /// balance of 1.
         /// </summary>
         public static VirtualGood COWRIE_GOLDEN_PACK = new LifetimeVG(
		                                                             "Golden Cowrie",                        // Name
		                                                             "Use golden cowrie",                       // Description
		                                                             "cowrie_golden",                             // Item ID
																	 new PurchaseWithMarket(COWRIE_GOLDEN, 0.99)  // Purchase Type
		                                   );

                                           
                
         /// <summary>
         /// The item ID and the market product ID are the same string here.
         /// </summary>
         public static VirtualGood COWRIE_GREEN_PACK = new LifetimeVG(
		                                                              "Green Cowrie",                        // Name
		                                                             "Use green cowrie",                       // Description
		                                                             COWRIE_GREEN,                             // Item ID
																	 new PurchaseWithMarket(COWRIE_GREEN, 0.99)  // Purchase Type
		                                   );

                                           
			
         /// <summary>
         /// Priced 2.99, unlike the cowrie and table goods at 0.99. Buying it sets IsHandAnimation.
         /// </summary>
         public static VirtualGood SPIN_HAND_PACK = new LifetimeVG(
                                                                    "Hand",                        // Name
		                                                             "Spin cowrie using hand",                       // Description
		                                                             "spin_hand",                             // Item ID
																	 new PurchaseWithMarket(SPIN_HAND, 2.99)  // Purchase Type
		                                   );
        
        /// <summary>
        /// Unlocks table index 2 in IstoShopManager.
        /// </summary>
        public static VirtualGood TABLE_GREEN_PACK = new LifetimeVG(
                                                                        "Green Table",                        // Name
		                                                             "Use Green Table",                       // Description
		                                                             "table_green",                             // Item ID
																	 new PurchaseWithMarket(TABLE_GREEN, 0.99)  // Purchase Type
		                                   );
                        
         
         /// <summary>
         /// Unlocks table index 1 in IstoShopManager.
         /// </summary>
         public static VirtualGood TABLE_YELLOW_PACK = new LifetimeVG(
                                                                        "Yellow Table",                        // Name
		                                                             "Use yellow Table",                       // Description
		                                                             "table_yellow",                             // Item ID
																	 new PurchaseWithMarket(TABLE_YELLOW, 0.99)  // Purchase Type
		                                   );
                                            
                                          
                                              

        /// <summary>
        /// Market ID noads, item ID no_ads. A purchase, or a restored balance of 1, turns off ads.
        /// </summary>
        public static VirtualGood NO_ADS_PACK = new LifetimeVG(
		                                                              "Remove Ads",                        // Name
		                                                             "Never Shown Ads",                       // Description
		                                                             "no_ads",                             // Item ID
		                                                             new PurchaseWithMarket(NO_ADS_PRODUCT_ID, 1.99)  // Purchase Type
		                                   );
	}
}
