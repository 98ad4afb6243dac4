public enum InAppPurchaseState {
  Purchased = 0, //The product was bought and was delivered to the customer.
  Failed = 1, //The customer’s payment could not be processed, or the user cancelled the payment
  /// <summary>
  /// Deferred is not final, and the product has not been delivered yet.
  /// </summary>
  Deferred = 2, //The transaction is in queue, but its final status is pending external action such as Ask to Buy.
  Restored = 3, //The product was previously bought and has now been restored to the customer.
}
