/*
 * Bridges an iOS store plugin to the app's purchase API. PurchaseInit loads cached prices,
 * registers the product ids and loads the store; plugin events then report init and transaction
 * results through the ApiManager.PurchaseAPI callbacks and localized pop-ups. Prices live in one
 * JSON object that the lookup, store and save methods share. Each price is also written to
 * PlayerPrefs under its product id, and the whole object is written under "prices" when the app
 * loses focus or pauses. PurchaseInit must run before any price is stored, because StorePrice uses
 * the object that LoadPrices creates.
 */
using UnityEngine;
using System.Collections.Generic;

public class IOSInAppsApiProxy : ApiProxy {

	List<string> _productList;
	/// <summary>
	/// Guards Init so that each handler is added to the static plugin events only once, even if
	/// Init runs again.
	/// </summary>
	private bool ListnersAdded = false;

	JSONObject prices;

	protected override void Init() 
	{
		if(ListnersAdded) {
			return;
		}

		Debug.Log("AndroidInAppsApiProxy Init");
		IOSInAppPurchaseManager.OnVerificationComplete += onVerificationResponce;
		IOSInAppPurchaseManager.OnStoreKitInitComplete += OnStoreKitInitComplete;
		IOSInAppPurchaseManager.OnTransactionComplete += OnTransactionComplete;
		IOSInAppPurchaseManager.OnRestoreComplete += onRestoreTransactionFailed;
		
		ListnersAdded = true;
	}

	void 	AddProducts (List<string> products)
	{
		for (int ind = 0; ind < products.Count; ind++) {
			IOSInAppPurchaseManager.instance.addProductId(products[ind]);	
		}
	}

	public override 	void PurchaseInit (List<string> products)
	{
		LoadPrices();
		_productList = products;
		AddProducts(products);
		IOSInAppPurchaseManager.instance.loadStore ();
	}

	public override void 	PurchaseBuyProduct (string productId)
	{
		IOSInAppPurchaseManager.instance.buyProduct (productId);
	}

	/// <summary>
	/// Returns a ProductVO with no fields set when the id is not among the loaded products. On a
	/// match it also refreshes the cached price: for example, Price 0.99 with symbol $ and code USD
	/// gives a display price of "$0.99" and a cached price of "0.99 USD".
	/// </summary>
	public override ProductVO 	PurchaseGetProductInfo (string productId)
	{
		ProductVO info = new ProductVO();
		foreach(IOSProductTemplate p in IOSInAppPurchaseManager.instance.products) {
			if(productId == p.Id) {
				info.id 	= p.Id;
				info.title 	= p.Title;
				info.price	= p.CurrencySymbol + p.Price;
				info.bought	= false;

				StorePrice(info.id, p.Price + " " + p.CurrencyCode);
				break;
			}
		}
		
		return info;
	}

	/// <summary>
	/// Reads only the cached JSON, so it gives an empty string before PurchaseInit has run or for
	/// an unknown id.
	/// </summary>
	public override string PurchaseGetProductPrice (string productId)
	{
		if(prices != null && prices.HasField(productId)) {
			return prices[productId].str;
		}

		return string.Empty;
	}

	public override 	void PurchaseRestore ()
	{
		Debug.Log("PurchaseRestore");
		IOSInAppPurchaseManager.instance.restorePurchases ();
	}

	private void OnStoreKitInitComplete (ISN_Result result) 
	{
		Debug.Log ("OnStoreKitInitComplete " + result.IsSucceeded);
		if(result.IsSucceeded) {
			foreach(IOSProductTemplate p in IOSInAppPurchaseManager.instance.products) {
				StorePrice(p.Id, p.Price + " " + p.CurrencyCode);
			}

			if(ApiManager.PurchaseAPI.OnInitCompleted != null) {
				ApiManager.PurchaseAPI.OnInitCompleted(true);
			}
		} else {
			if(ApiManager.PurchaseAPI.OnInitCompleted != null) {
				ApiManager.PurchaseAPI.OnInitCompleted(false);
			}
		}
	}

	void OnTransactionComplete (IOSStoreKitResult responce) {
		Debug.Log ("OnTransactionComplete: " + responce.ProductIdentifier);
		Debug.Log ("OnTransactionComplete: state: " + responce.State);
		
		// Restored transactions count as successful purchases; any other state shows a failure
		// pop-up and reports false.
		if (responce.State == InAppPurchaseState.Purchased || responce.State == InAppPurchaseState.Restored) {
			if(ApiManager.PurchaseAPI.OnBuyCompleted != null) {
				ApiManager.PurchaseAPI.OnBuyCompleted(true, responce.ProductIdentifier);
			}
			if(responce.State == InAppPurchaseState.Restored) {
				ShowMessage("RESTORE_TITLE", "RESTORE_SUCCES");
			}
		} else {
			ShowMessage("PURCHASE", "PURCHASE_FAILED");
			if(ApiManager.PurchaseAPI.OnBuyCompleted != null) {
				ApiManager.PurchaseAPI.OnBuyCompleted(false, responce.ProductIdentifier);
			}
		}
	}

	/// <summary>
	/// Receives every restore result, but only a failed one shows a pop-up.
	/// </summary>
	void onRestoreTransactionFailed(IOSStoreKitRestoreResult res) {
		if(!res.IsSucceeded) {
			Debug.Log("PURCHASE PROXY : Restore Failed");
			ShowMessage("RESTORE_TITLE", "RESTORE_FAILED");
		}
	}

	void onVerificationResponce (IOSStoreKitVerificationResponse e) {
		Debug.Log("ORIGINAL JSON ON: " + e.originalJSON);
	}

	private void ShowMessage(string titleKey, string messageKey) {
		IOSNativePopUpManager.showMessage(
			LanguageManager.Instance.GetText(titleKey),
			LanguageManager.Instance.GetText(messageKey)
		);
	}

	private void StorePrice(string productId, string price) {
		Debug.Log("StorePrice productId= " + productId + ", price= " + price);
		PlayerPrefs.SetString(productId, price);
		// Removing the field first keeps one entry per product id when a price is stored again.
		if(prices.HasField(productId)) {
			prices.RemoveField(productId);
		}
		prices.AddField(productId, price);
	}

	private void SavePrices() {
		PlayerPrefs.SetString("prices", prices.ToString());
	}

	private void LoadPrices() {
		if(PlayerPrefs.HasKey("prices")) {
			prices = new JSONObject(PlayerPrefs.GetString("prices"));
		} else {
			prices = new JSONObject();
		}
	}

	void OnApplicationFocus(bool focus) {
		if(!focus) {
			SavePrices();
		}
	}
	
	void OnApplicationPause(bool pause) {
		if(pause) {
			SavePrices();
		}
	}

}
