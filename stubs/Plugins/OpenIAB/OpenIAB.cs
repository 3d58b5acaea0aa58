// Stand-in for the OpenIAB billing asset (namespace OnePF: OpenIAB, Options, Inventory, Purchase,
// SkuDetails; global OpenIABEventManager). It answers unpaid: billing is there but the inventory
// holds nothing, a purchase does not complete (purchaseFailedEvent) and a consume fails, unless a
// test's own call sets OpenIAB.testPurchase. Events are sent from OpenIABEventManager's Update,
// one frame after the call, as the store's answers come back through the engine's messages.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace OnePF
{
	public enum OptionsVerifyMode
	{
		VERIFY_EVERYTHING = 0,
		VERIFY_SKIP = 1,
	}

	public enum SearchStrategy
	{
		INSTALLER = 0,
		INSTALLER_THEN_BEST_FIT = 2,
	}

	public class Options
	{
		public int discoveryTimeoutMs = 5000;
		public bool checkInventory = true;
		public int checkInventoryTimeoutMs = 10000;
		public OptionsVerifyMode verifyMode = OptionsVerifyMode.VERIFY_EVERYTHING;
		public SearchStrategy storeSearchStrategy = SearchStrategy.INSTALLER;
		public string[] availableStoreNames = new string[0];
		public Dictionary<string, string> storeKeys = new Dictionary<string, string>();
	}

	public class OpenIAB_Android
	{
		public const string STORE_GOOGLE = "com.google.play";
	}

	public class SkuDetails
	{
		public string Sku { get; private set; }
		public string CurrencyCode { get; private set; }
		public string PriceValue { get; private set; }
	}

	public class Purchase
	{
		public string Sku { get; private set; }
		public long PurchaseTime { get; private set; }
		public int PurchaseState { get; private set; }
		public string OriginalJson { get; private set; }
		public string Signature { get; private set; }

		/// <summary>Reads a purchase from the JSON text Serialize makes.</summary>
		public Purchase(string json)
		{
			// Reads only these five keys; a key that is missing or of another JSON kind gives an
			// empty string or 0, and null or empty text parses as an empty object.
			using (JsonDocument doc = JsonDocument.Parse(string.IsNullOrEmpty(json) ? "{}" : json)) {
				JsonElement root = doc.RootElement;
				Sku = GetString(root, "sku");
				PurchaseTime = GetLong(root, "purchaseTime");
				PurchaseState = (int)GetLong(root, "purchaseState");
				OriginalJson = GetString(root, "originalJson");
				Signature = GetString(root, "signature");
			}
		}

		public string Serialize()
		{
			Dictionary<string, object> d = new Dictionary<string, object>();
			d["sku"] = Sku;
			d["purchaseTime"] = PurchaseTime;
			d["purchaseState"] = PurchaseState;
			d["originalJson"] = OriginalJson;
			d["signature"] = Signature;
			return JsonSerializer.Serialize(d);
		}

		private static string GetString(JsonElement root, string key)
		{
			JsonElement e;
			if (root.TryGetProperty(key, out e) && e.ValueKind == JsonValueKind.String) {
				return e.GetString();
			}
			return string.Empty;
		}

		private static long GetLong(JsonElement root, string key)
		{
			JsonElement e;
			if (root.TryGetProperty(key, out e) && e.ValueKind == JsonValueKind.Number) {
				return e.GetInt64();
			}
			return 0;
		}
	}

	public class Inventory
	{
		private Dictionary<string, SkuDetails> m_sku_map = new Dictionary<string, SkuDetails>();
		private Dictionary<string, Purchase> m_purchase_map = new Dictionary<string, Purchase>();

		public List<SkuDetails> GetAllAvailableSkus()
		{
			// Nothing fills either map in this stub, so both lists are always empty.
			return new List<SkuDetails>(m_sku_map.Values);
		}

		public List<Purchase> GetAllPurchases()
		{
			return new List<Purchase>(m_purchase_map.Values);
		}
	}

	public class OpenIAB
	{
		/// <summary>
		/// Set only by a test's own call: when not null, purchaseProduct completes with this purchase
		/// and consumeProduct of it succeeds. Left null, nothing is ever bought.
		/// </summary>
		public static Purchase testPurchase = null;

		private static Dictionary<string, string> s_sku_map = new Dictionary<string, string>();

		/// <summary>
		/// Only records the store sku; no call here reads s_sku_map, so purchaseProduct compares
		/// the sku as given.
		/// </summary>
		public static void mapSku(string sku, string storeName, string storeSku)
		{
			s_sku_map[storeName + "/" + sku] = storeSku;
		}

		public static void init(Options options)
		{
			// The options are ignored, and billingNotSupportedEvent is never raised.
			OpenIABEventManager.Post(delegate { OpenIABEventManager.SendBillingSupported(); });
		}

		public static void unbindService()
		{
		}

		public static void queryInventory()
		{
			OpenIABEventManager.Post(delegate { OpenIABEventManager.SendQueryInventorySucceeded(new Inventory()); });
		}

		/// <summary>
		/// The sku list is ignored; the answer is the same empty inventory.
		/// </summary>
		public static void queryInventory(string[] inAppSkus)
		{
			queryInventory();
		}

		public static void purchaseProduct(string sku, string developerPayload)
		{
			Purchase bought = testPurchase;
			if (bought != null && bought.Sku == sku) {
				OpenIABEventManager.Post(delegate { OpenIABEventManager.SendPurchaseSucceeded(bought); });
			} else {
				OpenIABEventManager.Post(delegate { OpenIABEventManager.SendPurchaseFailed(6, "Purchase failed: no store is available."); });
			}
		}

		public static void consumeProduct(Purchase purchase)
		{
			if (purchase != null && testPurchase != null && purchase.Sku == testPurchase.Sku) {
				OpenIABEventManager.Post(delegate { OpenIABEventManager.SendConsumePurchaseSucceeded(purchase); });
			} else {
				OpenIABEventManager.Post(delegate { OpenIABEventManager.SendConsumePurchaseFailed("Consume failed: no store is available."); });
			}
		}
	}
}

/// <summary>
/// Stand-in for OpenIAB's OpenIABEventManager: the store's answers are raised as these events. The
/// answers are queued and sent from Update; the manager object is made when first needed.
/// </summary>
public class OpenIABEventManager : MonoBehaviour
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<OnePF.Inventory> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<OnePF.Purchase> purchaseSucceededEvent;
	public static event Action<int, string> purchaseFailedEvent;
	public static event Action<OnePF.Purchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	private static List<Action> s_pending = new List<Action>();
	private static OpenIABEventManager s_instance;

	internal static void Post(Action answer)
	{
		s_pending.Add(answer);
		if (s_instance == null) {
			GameObject go = new GameObject("OpenIABEventManager");
			s_instance = go.AddComponent<OpenIABEventManager>();
			DontDestroyOnLoad(go);
		}
	}

	private void Update()
	{
		if (s_pending.Count == 0) {
			return;
		}
		// Copying first means an answer that posts another one is sent on the next frame, not in
		// this loop.
		List<Action> answers = new List<Action>(s_pending);
		s_pending.Clear();
		foreach (Action answer in answers) {
			answer();
		}
	}

	internal static void SendBillingSupported() { if (billingSupportedEvent != null) billingSupportedEvent(); }
	internal static void SendQueryInventorySucceeded(OnePF.Inventory inventory) { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(inventory); }
	internal static void SendPurchaseSucceeded(OnePF.Purchase purchase) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase); }
	internal static void SendPurchaseFailed(int code, string error) { if (purchaseFailedEvent != null) purchaseFailedEvent(code, error); }
	internal static void SendConsumePurchaseSucceeded(OnePF.Purchase purchase) { if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(purchase); }
	internal static void SendConsumePurchaseFailed(string error) { if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error); }
}
