/// <summary>
/// PURCHASED is 0, so an unset state reads as bought.
/// </summary>
public enum GooglePurchaseState {
  PURCHASED = 0, //The user has successfully completed the purchase flow for the item. 
  CANCELED = 1, //The user has canceled the purchase. 
  REFUNDED = 2, //The purchase has been refunded. 
}
