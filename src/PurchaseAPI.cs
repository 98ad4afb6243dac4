using System.Collections.Generic;

/// <summary>
/// In-app purchases through the purchase proxy. The store answers through OnInitCompleted and
/// OnBuyCompleted; a restored purchase arrives as a completed buy.
/// </summary>
public class PurchaseAPI
{
	public delegate void InitCompletedDelegate(bool success);
	public InitCompletedDelegate OnInitCompleted;

	public delegate void BuyCompletedDelegate(bool success, string productId);
	public BuyCompletedDelegate OnBuyCompleted;

	private ApiProxy _proxy;

	public PurchaseAPI(ApiProxy proxy)
	{
		_proxy = proxy;
	}

	/// <summary>
	/// Registers the products with the store; onInitCompleted hears when the store is ready.
	/// </summary>
	public void Init(List<string> products, InitCompletedDelegate onInitCompleted)
	{
		OnInitCompleted += onInitCompleted;
		_proxy.PurchaseInit(products);
	}

	public void BuyProduct(string productId)
	{
		_proxy.PurchaseBuyProduct(productId);
	}

	public ProductVO GetProductInfo(string productId)
	{
		return _proxy.PurchaseGetProductInfo(productId);
	}

	/// <summary>
	/// The last price the store gave, or an empty string when none is known.
	/// </summary>
	public string GetProductPrice(string productId)
	{
		return _proxy.PurchaseGetProductPrice(productId);
	}

	public void RestorePurchases()
	{
		_proxy.PurchaseRestore();
	}
}
