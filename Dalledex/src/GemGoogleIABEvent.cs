/*
 * Bridges Google Play billing callbacks from GoogleIABManager to the GemShopLoad component on the
 * same GameObject, as a singleton kept across scene loads. Once billing is reported as supported,
 * it queries inventory for every product id in ShopData.ShopLineupList. The query result fills
 * SkuInfo and PurchasesNot and raises QueryInventorySucceededEventEnd. A purchase then runs
 * through three steps: awaiting verification hands the data and signature to ShopData, purchase
 * success consumes the product, and consume success calls ShopData.OnServerBuyGem. Failures clear
 * GemBuyNow and the mask. Every static accessor reads through Instance, so the singleton must
 * exist before any of them is used.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GemGoogleIABEvent : SingletonBase<GemGoogleIABEvent>
{
	private GemShopLoad _shopData;
	/// <summary>
	/// Set true whether or not billing is supported, so it marks that setup has answered, not that
	/// it succeeded.
	/// </summary>
	private bool _initialized = false;
	/// <summary>
	/// Set on inventory success and when billing is unsupported, but never on inventory failure.
	/// </summary>
	private bool _queryInventorySucceededEventEnd = false;
	/// <summary>
	/// Reset to 0 by an inventory success or a consume failure. It is incremented by awaiting
	/// verification, purchase success and consume success, so one full purchase takes it from 0 to
	/// 3.
	/// </summary>
	private int _gemBuyStep;
	private string _developerPayload;
	private List<GoogleSkuInfo> _skuInfo = new List<GoogleSkuInfo>();
	/// <summary>
	/// Holds only the Purchased entries from the latest inventory query and is rebuilt on each
	/// query.
	/// </summary>
	private List<GooglePurchase> _purchasesNot = new List<GooglePurchase>();
	
	public static GemShopLoad ShopData
    {
        get { return Instance._shopData; }
		set { Instance._shopData = value; }
    }
	
	public static bool Initialized
	{
		get { return Instance._initialized; }
		set { Instance._initialized = value; }
	}
	
	public static bool QueryInventorySucceededEventEnd
	{
		get { return Instance._queryInventorySucceededEventEnd; }
		set { Instance._queryInventorySucceededEventEnd = value; }
	}
	
	public static List<GoogleSkuInfo> SkuInfo
    {
        get { return Instance._skuInfo; }
		set { Instance._skuInfo = value; }
    }
	
	public static List<GooglePurchase> PurchasesNot
    {
        get { return Instance._purchasesNot; }
		set { Instance._purchasesNot = value; }
    }
	
	public static string DeveloperPayload
    {
        get { return Instance._developerPayload; }
		set { Instance._developerPayload = value; }
    }

	/// <summary>
	/// DontDestroyOnLoad is applied only when CheckInstance returns true, but ShopData is fetched
	/// in either case.
	/// </summary>
	protected override void Awake ()
	{
		if(CheckInstance())
		{
			DontDestroyOnLoad(gameObject);
		}
		ShopData = GetComponent<GemShopLoad>();
	}

	public void SetShopData()
	{
		if(ShopData == null)
		{
			ShopData = GetComponent<GemShopLoad>();
		}
	}

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps handlers from stacking across enable
	/// cycles.
	/// </summary>
	void OnEnable()
	{
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;

	}


	void OnDisable()
	{
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;

	}

	#region Google IAB Billing Events

	void billingSupportedEvent()
	{
		Initialized = true;	
		// With auto-verification off, the plugin passes purchase data and signature through
		// unchecked, and ShopData stores them in purchaseCompleteAwaitingVerificationEvent.
		GoogleIAB.setAutoVerifySignatures(false);

		// When ShopData is null, no inventory query is sent and QueryInventorySucceededEventEnd is
		// left unchanged.
		if(ShopData != null)
		{
			var q = new List<string>();
			
			foreach(Dalledex.Model.ShopLineup shopLineup in ShopData.ShopLineupList)
			{
				q.Add(shopLineup.ProductId);
			}
			
			GoogleIAB.queryInventory(q.ToArray());
		}

		GameHelper.Log("billingSupportedEvent");
	}


	void billingNotSupportedEvent( string error )
	{
		GameHelper.Log("billingNotSupportedEvent: "+error);
		Initialized = true;
		QueryInventorySucceededEventEnd = true;
	}


	void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		// Clearing and refilling, rather than replacing the list, keeps the same list object that
		// callers may already hold.
		SkuInfo.Clear();
		foreach(GoogleSkuInfo skuInfo in skus)
		{
			SkuInfo.Add(skuInfo);
		}
		
		if (Debug.isDebugBuild)
		{
			GameHelper.Log(string.Format("queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count));
			Prime31.Utils.logObject(purchases);
			Prime31.Utils.logObject(skus);
		}
		
		_gemBuyStep = 0;
		PurchasesNot.Clear();
		foreach(GooglePurchase gPurchase in purchases)
		{
			// For example, of three purchases where one is in any other state, two land in
			// PurchasesNot.
			if(gPurchase.purchaseState == GooglePurchase.GooglePurchaseState.Purchased)
			{
				PurchasesNot.Add(gPurchase);
			}
		}

		QueryInventorySucceededEventEnd = true;
	}


	/// <summary>
	/// Only logs; neither flag changes here.
	/// </summary>
	void queryInventoryFailedEvent( string error )
	{
		GameHelper.Log("queryInventoryFailedEvent: "+error);
	}
	
	
	void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )
	{
		GameHelper.Log("purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature);

		_gemBuyStep++;
		
		if(ShopData != null)
		{
			ShopData.PurchaseInfo = purchaseData;
			ShopData.Signature = signature;
		}
	}


	void purchaseSucceededEvent( GooglePurchase purchase )
	{
		GameHelper.Log("purchaseSucceededEvent: " + purchase);
		_gemBuyStep++;
		
		// ShopData is dereferenced without a null check, so it must be set by this point.
		ShopData.ProductId = purchase.productId;
		// The consume result comes back through consumePurchaseSucceededEvent or
		// consumePurchaseFailedEvent.
		GoogleIAB.consumeProduct( purchase.productId ); //購入確認
	}


	void purchaseFailedEvent( string error, int response )
	{
		GameHelper.Log("purchaseFailedEvent: " + error + ", response: " + response);

		if(ShopData != null)
		{
			ShopData.GemBuyNow = false;
			ShopData.SetMask(false);
			// The same cancel dialog is shown whatever the response code.
			ShopData.WarningShopErrorDialogDisp("ShopBuyCancel");
		}
	}


	void consumePurchaseSucceededEvent( GooglePurchase purchase )
	{
		GameHelper.Log("consumePurchaseSucceededEvent: " + purchase);
		
		if(ShopData != null)
		{
			ShopData.ProductId = purchase.productId;
			// ProductId is set again from the consumed purchase right before the server step runs.
			ShopData.OnServerBuyGem();
		}
		_gemBuyStep++;
	}


	void consumePurchaseFailedEvent( string error )
	{
		GameHelper.Log("consumePurchaseFailedEvent: " + error);
		
		// As in purchaseSucceededEvent, ShopData must be non-null here.
		ShopData.GemBuyNow = false;
		ShopData.SetMask(false);
		_gemBuyStep = 0;
	}
	#endregion
}
