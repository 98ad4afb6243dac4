// Stand-in for the iOS native store plug-in (StoreKit billing). It has no catalogue for the game's
// ids, so it lists no products, and it answers unpaid: a purchase ends Failed and a restore finds
// nothing, unless a test has called MarkPaidForTest for that product.
using System;
using System.Collections.Generic;

public class IOSInAppPurchaseManager
{
	public static event Action<ISN_Result> OnStoreKitInitComplete = delegate { };
	public static event Action<IOSStoreKitResult> OnTransactionComplete = delegate { };
	public static event Action<IOSStoreKitRestoreResult> OnRestoreComplete = delegate { };
	// Raised only by receipt verification, which the game never asks for.
	public static event Action<IOSStoreKitVerificationResponse> OnVerificationComplete = delegate { };

	private static IOSInAppPurchaseManager _instance;

	private readonly List<string> _productIds = new List<string>();
	private readonly List<IOSProductTemplate> _products = new List<IOSProductTemplate>();
	private readonly List<string> _paidForTest = new List<string>();

	public static IOSInAppPurchaseManager instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new IOSInAppPurchaseManager();
			}
			return _instance;
		}
	}

	public List<IOSProductTemplate> products
	{
		get { return _products; }
	}

	public void addProductId(string productId)
	{
		if (!_productIds.Contains(productId))
		{
			_productIds.Add(productId);
		}
	}

	/// <summary>
	/// As a store answers ids it has no catalogue for: loaded, with none of them as a product (no
	/// titles or prices).
	/// </summary>
	public void loadStore()
	{
		foreach (string productId in _productIds)
		{
			Console.WriteLine("Store: no product " + productId);
		}
		OnStoreKitInitComplete(new ISN_Result(true));
	}

	public void buyProduct(string productId)
	{
		InAppPurchaseState state = _paidForTest.Contains(productId) ? InAppPurchaseState.Purchased : InAppPurchaseState.Failed;
		OnTransactionComplete(new IOSStoreKitResult(productId, state));
	}

	public void restorePurchases()
	{
		foreach (string productId in _paidForTest)
		{
			OnTransactionComplete(new IOSStoreKitResult(productId, InAppPurchaseState.Restored));
		}
		OnRestoreComplete(new IOSStoreKitRestoreResult(true));
	}

	/// <summary>
	/// For tests only: after this call buying or restoring that product succeeds.
	/// </summary>
	public void MarkPaidForTest(string productId)
	{
		if (!_paidForTest.Contains(productId))
		{
			_paidForTest.Add(productId);
		}
	}
}

public class IOSProductTemplate
{
	public string Id = string.Empty;
	public string Title = string.Empty;
	public string Price = string.Empty;
	public string CurrencySymbol = string.Empty;
	public string CurrencyCode = string.Empty;
}

public class ISN_Result
{
	public ISN_Result(bool succeeded)
	{
		IsSucceeded = succeeded;
	}

	public bool IsSucceeded { get; private set; }
}

public class IOSStoreKitResult : ISN_Result
{
	public IOSStoreKitResult(string productIdentifier, InAppPurchaseState state)
		: base(state == InAppPurchaseState.Purchased || state == InAppPurchaseState.Restored)
	{
		ProductIdentifier = productIdentifier;
		State = state;
	}

	public string ProductIdentifier { get; private set; }
	public InAppPurchaseState State { get; private set; }
}

public class IOSStoreKitRestoreResult : ISN_Result
{
	public IOSStoreKitRestoreResult(bool succeeded) : base(succeeded)
	{
	}
}

public class IOSStoreKitVerificationResponse
{
	public IOSStoreKitVerificationResponse(string originalJSON)
	{
		this.originalJSON = originalJSON;
	}

	public string originalJSON;
}

public static class IOSNativePopUpManager
{
	public static void showMessage(string title, string message)
	{
		Console.WriteLine("Popup: " + title + " - " + message);
	}
}
