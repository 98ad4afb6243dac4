using System.Collections.Generic;

// These strings need to be the same as you've included in the Google Play 
// In App Billing > Product IDs > Non-Consumables section of the Developer console.
public class InAppProduct 
{
    /// <summary>
    /// The constant name and the product id suffix differ; code refers to the constant, the store
    /// to the string.
    /// </summary>
    public const string CAMPAIGN_1 = "com.norvira.stratego.singleplayer.campaign2";

    private static List<string> _productList;

    /// <summary>
    /// Built lazily once; callers share and can change this same list.
    /// </summary>
    public static List<string> GetProductList()
    {
        if (_productList == null)
        {
            _productList = new List<string>();
            _productList.Add(CAMPAIGN_1);
        }
        return _productList;
    }
}
