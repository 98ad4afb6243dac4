/// <summary>
/// A store product as the purchase proxy describes it; price is shown with its currency.
/// </summary>
public class ProductVO
{
	public string id = string.Empty;
	public string title = string.Empty;
	public string price = string.Empty;
	public bool bought = false;
}
