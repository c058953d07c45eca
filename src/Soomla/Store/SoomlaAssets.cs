using Soomla;
using Soomla.Store;

namespace Soomla.Store {
	/**
	 * If you want to customize the write-out file, use this, and then specify it with SetStoreAssets in initialization.
	 * 
	 * USING THIS TO REMOVE ADS.
	*/

	public class SoomlaAssets : IStoreAssets {

		/** static data **/

		//The only product id.
		public const string REMOVE_ADS_PRODUCT_ID = "com.landelia.satellinaexpress.removeads";
		
		/** Virtual Goods **/

		//The widget to go and buy. Pretty straightforward.
		public static VirtualGood REMOVE_ADS = new LifetimeVG(
			"remove_ads",                                                                  // name
			"Permanently remove ads from Satellina Express.",                              // description
			"remove_ads_item_id",                                                          // item id
			new PurchaseWithMarket(REMOVE_ADS_PRODUCT_ID, /*price for Android Market*/1.99) // the way this virtual good is purchased
		);
		
		
		//All the functional stuffs.
		public int GetVersion() {
			return 0;
		}
		
		//I don't know what these are, but stubs them out anyway, since we gotta get 'em.
		public VirtualCurrency[] GetCurrencies() {
			// Empty arrays rather than null, so anything walking the currencies, packs or
			// categories finds none.
			return new VirtualCurrency[] { };
		}
		
		/// <summary>
		/// REMOVE_ADS is a LifetimeVG: bought once through the market product id and kept
		/// afterwards. This is the only good registered.
		/// </summary>
		public VirtualGood[] GetGoods() {
			// The product id inside REMOVE_ADS has to match the listing on the market for the
			// purchase to resolve.
			return new VirtualGood[] {REMOVE_ADS};
		}
		
		public VirtualCurrencyPack[] GetCurrencyPacks() {
			return new VirtualCurrencyPack[] { };
		}
		
		public VirtualCategory[] GetCategories() {
			return new VirtualCategory[] { };
		}
	}
}
