/// <summary>
/// Each value equals its per-player unit count, so casting to int gives the count: AMOUNT_20 gives
/// 20.
/// </summary>
public enum UnitAmounts {
  AMOUNT_40 = 40, //Choose 40 amount of units per player
  AMOUNT_20 = 20, //Choose 20 amount of units per player
  AMOUNT_10 = 10, //Choose 10 amount of units per player
}
