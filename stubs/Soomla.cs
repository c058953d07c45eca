// Stand-in for the Soomla.Store billing plug-in. Items come from the IStoreAssets given to
// Initialize. It answers unpaid: BuyItem and RestoreTransactions never raise a balance; only
// StoreInventory.GiveItem, called by a test itself, does.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store {
	/// <summary>
	/// Balances sit in one static dictionary: Initialize adds a zero for each good while keeping
	/// any earlier entry, and Reset empties it; PurchaseWithMarket ignores its product id and
	/// price.
	/// </summary>
	public interface IStoreAssets {
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}

	public class PurchaseWithMarket {
		public PurchaseWithMarket(string productId, double price) { }
	}

	public class VirtualItem {
		public readonly string ItemId;
		protected VirtualItem(string itemId) => ItemId = itemId;
	}

	public class VirtualGood : VirtualItem {
		protected VirtualGood(string itemId) : base(itemId) { }
	}

	public class LifetimeVG : VirtualGood {
		public LifetimeVG(string name, string description, string itemId, PurchaseWithMarket purchaseType) : base(itemId) { }
	}

	public class VirtualCurrency { }
	public class VirtualCurrencyPack { }
	public class VirtualCategory { }

	public static class SoomlaStore {
		public static bool Initialized { get; private set; }

		public static void Initialize(IStoreAssets assets) {
			foreach (VirtualGood good in assets.GetGoods()) StoreInventory.balances.TryAdd(good.ItemId, 0);
			Initialized = true;
		}

		public static void RestoreTransactions() => Debug.Log("Store: no purchases to restore");

		internal static void Reset() { Initialized = false; StoreInventory.balances.Clear(); }
	}

	public static class StoreInventory {
		internal static readonly Dictionary<string, int> balances = new Dictionary<string, int>();

		public static int GetItemBalance(string itemId) =>
			balances.TryGetValue(itemId, out int balance) ? balance : throw new Exception("unknown item " + itemId);

		public static void BuyItem(string itemId) {
			GetItemBalance(itemId);
			Debug.Log("Store: purchase of " + itemId + " not paid");
		}

		public static void GiveItem(string itemId, int amount) => balances[itemId] = GetItemBalance(itemId) + amount;
	}
}
