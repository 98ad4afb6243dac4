/// <summary>
/// Returns translated output
/// </summary>
internal interface ILanguage {
  /// <summary>
  /// Maps a text id to its translated string.
  /// </summary>
  string getText(string _ids);
}
