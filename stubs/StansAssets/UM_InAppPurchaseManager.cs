// Stand-in for Stan's Assets' Ultimate Mobile billing (UM_InAppPurchaseManager): no store is asked.
// Init connects at once and successfully; every product id asked for has a price (0.99 USD); a
// purchase always answers unpaid, unless a test has set TestPaysPurchases (nothing in the game or the
// start sets it). Each call says on the console what it did.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UM_InAppPurchaseManager : SA_Singleton<UM_InAppPurchaseManager>
{
	// Only tests set this: then purchases succeed.
	public static bool TestPaysPurchases;

	public static event Action<UM_BillingConnectionResult> OnBillingConnectFinishedAction;
	public static event Action<UM_PurchaseResult> OnPurchaseFlowFinishedAction;

	// The product ids the game asked to buy, in order.
	public List<string> PurchaseRequests = new List<string>();

	private Dictionary<string, UM_InAppProduct> products = new Dictionary<string, UM_InAppProduct>();

	public bool IsInited { get; private set; }

	public void Init()
	{
		IsInited = true;
		Debug.Log("[Billing] connected");
		if (OnBillingConnectFinishedAction != null)
		{
			OnBillingConnectFinishedAction(new UM_BillingConnectionResult(true));
		}
	}

	public UM_InAppProduct GetProductById(string id)
	{
		UM_InAppProduct product;
		if (!products.TryGetValue(id, out product))
		{
			product = new UM_InAppProduct(id, 0.99f, "USD");
			products[id] = product;
		}
		return product;
	}

	public void Purchase(string id)
	{
		PurchaseRequests.Add(id);
		bool paid = TestPaysPurchases;
		Debug.Log("[Billing] purchase " + id + ": " + (paid ? "paid" : "not paid"));
		if (OnPurchaseFlowFinishedAction != null)
		{
			OnPurchaseFlowFinishedAction(new UM_PurchaseResult(GetProductById(id), paid));
		}
	}
}

public class UM_InAppProduct
{
	public string id;
	public float ActualPriceValue;
	public string CurrencyCode;

	public UM_InAppProduct(string id, float price, string currencyCode)
	{
		this.id = id;
		ActualPriceValue = price;
		CurrencyCode = currencyCode;
	}
}

public class UM_PurchaseResult
{
	public UM_InAppProduct product;
	public bool isSuccess;

	public UM_PurchaseResult(UM_InAppProduct product, bool isSuccess)
	{
		this.product = product;
		this.isSuccess = isSuccess;
	}
}

public class UM_BillingConnectionResult
{
	public bool isSuccess;

	public UM_BillingConnectionResult(bool isSuccess)
	{
		this.isSuccess = isSuccess;
	}
}
