/*
 * Collects the CoinsInapp items under inappsContainer and fills in their store price and currency
 * once the purchase service is ready, either at once or when its initialization event fires. A
 * successful purchase is matched back to an item by product id, and that item's coins are
 * credited.
 */
using UnityEngine;
using System.Collections.Generic;

public class InappsManager : MonoBehaviour
{
	private static InappsManager _instance = null;
	public static InappsManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = GameStateManager.Instance.GetComponent<InappsManager>();
			}
			return _instance;
		}
	}
	
	public Transform inappsContainer;
	private bool initialized;
	private List<CoinsInapp> coinsInapps = new List<CoinsInapp>();
	
	private void Awake()
	{
		this.Init();
	}
	
	public void Init()
	{
		if(this.initialized)
		{
			return;
		}
		
		coinsInapps.Clear();
		this.inappsContainer.gameObject.GetComponentsInChildren<CoinsInapp>(this.coinsInapps);
		IAPSController.Instance.EventPurchaseCompleted +=HandlePurchaseCompleted;
		// If billing is not yet connected, prices load later from HandleServiceInitialized, which
		// then unsubscribes itself.
		if (!IAPSController.Instance.IsInitialized())
		{
			IAPSController.Instance.EventInitializationComplete += HandleServiceInitialized;
		}
		else
		{
			LoadProductsInfo();
		}
		
		this.initialized = true;
	}

	private void HandleServiceInitialized()
	{
		LoadProductsInfo();
		IAPSController.Instance.EventInitializationComplete -= HandleServiceInitialized;
	}

	private void LoadProductsInfo()
	{
		for (int i = 0; i < coinsInapps.Count; i++)
		{
			CoinsInapp coinsInapp = this.coinsInapps[i];
			UM_InAppProduct productInfo = IAPSController.Instance.GetProductInfoById (coinsInapp.productID);
			if (productInfo != null)
			{
				// Products the store does not return keep their inspector cost and currency code.
				coinsInapp.cost = productInfo.ActualPriceValue;
				coinsInapp.currencyCode = productInfo.CurrencyCode;
			}
		}
	}
	
	public List<CoinsInapp> GetCoinsInapps()
	{
		this.Init();
		return this.coinsInapps;
	}
	
	public CoinsInapp GetCoinsInapp(string productID)
	{
		
		for (int i = 0; i < this.coinsInapps.Count; i++)
		{
			CoinsInapp c = this.coinsInapps[i];
			// Linear search by productID: the first match wins if ids repeat, and null means no
			// item matched.
			if(c.productID == productID)
			{
				return c;
			}
		}
		
		return null;
	}
	
	public void PurchaseCoinsPack(CoinsInapp pack)
	{
		IAPSController.Instance.PurchaseProduct(pack.productID);
	}

	void HandlePurchaseCompleted (string productID, bool ok)
	{
		// Failed purchases credit nothing, and an unknown product id is also ignored.
		if (!ok)
		{
			return;
		}

		var coinsInapp = InappsManager.Instance.GetCoinsInapp(productID);
		if (coinsInapp != null)
		{
			GameStateManager.Instance.AddCoins(coinsInapp.coinsAmount);
		}
	}
}
