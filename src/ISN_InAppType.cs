/// <summary>
/// Consumable (0) can be bought again after use. NonConsumable (1) is bought once and must be
/// restored, not purchased again, after a reinstall or on another device.
/// </summary>
public enum ISN_InAppType {
  /**
         Consumable product is a product that provides functionality or content that's
         exhausted or consumed through use. Once consumed, a consumable product can be purchased
         again. Examples of consumable products include using an energy boost to extend your play
         time in game, or buying additional in-game coinage.
         */
  Consumable = 0,

  /**
          Products that are intended to be bought once, and don't expire or need to be consumed,
         are known as . non-consumable products. Once the purchase process for a non-consumable
         product is complete, the product is automatically unlocked for the user on all on all the
         user's devices. If the user deletes and re-installs the application, or uses another
         device signed in to the same iTunes account, non-consumable products must be restored
         through the restoration request property
         */
  NonConsumable = 1,
}
