/**
 * Supported languages
 *
 */
public enum LanguageTypes {
  /// <summary>
  /// There are no explicit values, so English is 0 and Dutch is 1 by position.
  /// </summary>
  English,
  Dutch
}
