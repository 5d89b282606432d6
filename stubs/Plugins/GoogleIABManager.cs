// Stands in for Prime31's GoogleIABManager (Google in-app billing plug-in): the billing events, raised by the GoogleIAB stand-in.
using System;
using System.Collections.Generic;

/// <summary>
/// The plug-in's manager is a MonoBehaviour that native billing messages reach on a later frame.
/// This static class is raised directly by its internal methods instead, so each event runs inside
/// the calling GoogleIAB method.
/// </summary>
public static class GoogleIABManager {

	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string, int> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	internal static void raiseBillingSupported() {
		if (billingSupportedEvent != null) billingSupportedEvent();
	}

	internal static void raiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) {
		if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus);
	}

	internal static void raisePurchaseCompleteAwaitingVerification(string purchaseData, string signature) {
		if (purchaseCompleteAwaitingVerificationEvent != null) purchaseCompleteAwaitingVerificationEvent(purchaseData, signature);
	}

	internal static void raisePurchaseSucceeded(GooglePurchase purchase) {
		if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase);
	}

	internal static void raisePurchaseFailed(string error, int response) {
		if (purchaseFailedEvent != null) purchaseFailedEvent(error, response);
	}

	internal static void raiseConsumePurchaseSucceeded(GooglePurchase purchase) {
		if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(purchase);
	}

	internal static void raiseConsumePurchaseFailed(string error) {
		if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error);
	}
}
