/**
 * A GameRequest can be tagged with a type during creation and
 * filter for this type to receive it later.
 */
public enum GPGameRequestType
{
  /// <summary>
  /// Numbering starts at 1, so a default 0 matches neither gift nor wish.
  /// </summary>
  TYPE_GIFT = 1, //gift
  TYPE_WISH = 2, //wish
}
