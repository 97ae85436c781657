/*
 * Wraps the UM_InAppPurchaseManager singleton. Awake subscribes to its billing-connect and
 * purchase-flow events before calling Init, and the handlers pass results on through
 * EventInitializationComplete and EventPurchaseCompleted. PurchaseProduct and GetProductInfoById
 * forward to the manager and log exceptions instead of rethrowing them. The instance is found on
 * the object tagged Services.
 */
using UnionAssets.FLE;
using System;

using UnityEngine;

public class IAPSController : MonoBehaviour
{
	private static IAPSController _instance = null;
	public static IAPSController Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = GameObject.FindGameObjectWithTag("Services").GetComponent<IAPSController>();
			}
			return _instance;
		}
	}
	
	public Action EventInitializationComplete;
	public Action<string, bool> EventPurchaseCompleted;

	private bool debug = false;
	
	void Awake()
	{
		// Subscribing before Init means a connection result raised during Init still reaches the
		// handlers.
		UM_InAppPurchaseManager.OnBillingConnectFinishedAction += this.HandleBillingConnectFinished;
		UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction += this.HandlePurchaseFlowFinishedAction;
		SA_Singleton<UM_InAppPurchaseManager>.Instance.Init();
    }

	private void HandlePurchaseFlowFinishedAction (UM_PurchaseResult result)
    {
		if (EventPurchaseCompleted != null)
		{
			// Reports the product id with its success flag, and InappsManager credits coins only
			// when the flag is true.
			EventPurchaseCompleted(result.product.id, result.isSuccess);
		}
        
		if(debug)
		{
			if(result.isSuccess) {
				new MobileNativeMessage("IAPS", "Product purchased!");
			}
			else {
				new MobileNativeMessage("IAPS", "Failed to purchase product");
			}
		}
	}

    private void HandleBillingConnectFinished (UM_BillingConnectionResult result)
    {
        if (EventInitializationComplete != null) 
        {
            EventInitializationComplete();
        }
        // Unsubscribes after the first connection result, so EventInitializationComplete fires at
        // most once through this handler.
        UM_InAppPurchaseManager.OnBillingConnectFinishedAction -= HandleBillingConnectFinished;

        if (debug) 
        {
            if (result.isSuccess)
            {
                new MobileNativeMessage ("IAPS", "Connected!");
            }
            else
            {
                new MobileNativeMessage ("IAPS", "Failed to connect");
            }
        }
    }

	public void PurchaseProduct(string productID)
	{
		try
		{
			SA_Singleton<UM_InAppPurchaseManager>.Instance.Purchase(productID);
		}catch( Exception ex ){
			LogError("PurchaseProduct", ex);
		}
	}

	public bool IsInitialized()
	{
		return SA_Singleton<UM_InAppPurchaseManager>.Instance.IsInited;
	}

	public UM_InAppProduct GetProductInfoById(string productID)
	{
		try
		{
			UM_InAppProduct prod = SA_Singleton<UM_InAppPurchaseManager>.Instance.GetProductById (productID);
			return prod;
		}catch( Exception ex ){
			LogError("GetProductInfoById", ex);
		}
		// Null when the lookup threw, and InappsManager then keeps that product's inspector price.
		return null;
	}

	private void LogError(string method, Exception ex)
	{
		Debug.LogError(string.Format("IAPSControoller - LogError : {0}", ex.Message));
		if (debug)
		{
			new MobileNativeMessage("IAPSController - LogError : {0}", ex.Message);
		}
	}
}
