// Stands in for Prime31's GoogleIAB (Google in-app billing plug-in): a store that takes no payment, so every purchase is cancelled unless a test says otherwise.
using System.Collections.Generic;

public static class GoogleIAB {

	private const int ResultUserCanceled = 1;
	private const int ResultItemUnavailable = 4;

	// Products the store knows, as its console lists this game's gem products (the ids the server's shop lineup names),
	// and purchases owned but not consumed.
	private static readonly List<GoogleSkuInfo> _skus = new List<GoogleSkuInfo> {
		new GoogleSkuInfo("gem_010", "10 gems", "¥120"),
		new GoogleSkuInfo("gem_050", "50 gems", "¥500"),
	};
	private static readonly List<GooglePurchase> _owned = new List<GooglePurchase>();
	private static string _nextPurchaseJson;
	private static string _nextPurchaseSignature;

	/// <summary>Test hook: the next purchaseProduct succeeds with this purchase data and signature (once).</summary>
	public static void SetNextPurchaseForTest(string originalJson, string signature) {
		_nextPurchaseJson = originalJson;
		_nextPurchaseSignature = signature;
	}

	/// <summary>Test hook: forgets the purchases and pending test purchase.</summary>
	public static void ResetForTest() {
		_owned.Clear();
		_nextPurchaseJson = _nextPurchaseSignature = null;
	}

	public static void init(string publicKey) {
		GoogleIABManager.raiseBillingSupported();
	}

	// No signature is ever checked here: nothing is bought without the test hook.
	public static void setAutoVerifySignatures(bool shouldVerify) {
	}

	public static void queryInventory(string[] skus) {
		List<GoogleSkuInfo> found = _skus.FindAll(sku => System.Array.IndexOf(skus, sku.productId) >= 0);
		GoogleIABManager.raiseQueryInventorySucceeded(new List<GooglePurchase>(_owned), found);
	}

	public static void purchaseProduct(string sku, string developerPayload) {
		if (!_skus.Exists(info => info.productId == sku)) {
			GoogleIABManager.raisePurchaseFailed("Item unavailable: " + sku, ResultItemUnavailable);
			return;
		}
		if (_nextPurchaseJson == null) {
			GoogleIABManager.raisePurchaseFailed("User canceled: no payment on this device", ResultUserCanceled);
			return;
		}
		GooglePurchase purchase = new GooglePurchase(sku, _nextPurchaseJson, _nextPurchaseSignature);
		_nextPurchaseJson = _nextPurchaseSignature = null;
		_owned.Add(purchase);
		GoogleIABManager.raisePurchaseCompleteAwaitingVerification(purchase.originalJson, purchase.signature);
		GoogleIABManager.raisePurchaseSucceeded(purchase);
	}

	public static void consumeProduct(string sku) {
		GooglePurchase purchase = _owned.Find(owned => owned.productId == sku);
		if (purchase == null) {
			GoogleIABManager.raiseConsumePurchaseFailed("Item not owned: " + sku);
			return;
		}
		_owned.Remove(purchase);
		GoogleIABManager.raiseConsumePurchaseSucceeded(purchase);
	}
}
