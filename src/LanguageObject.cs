/// <summary>
/// Options for MultiLanguageComponent.ShowText: uppercase the text, and replace each replacePattern
/// match with replaceString. An empty pattern means no replacement.
/// </summary>
public class LanguageObject {

	public bool upperCase;
	public string replacePattern;
	public string replaceString;

	public LanguageObject(bool _upperCase = false, string _replacePattern = "", string _replaceString = ""){
		upperCase = _upperCase;
		replacePattern = _replacePattern;
		replaceString = _replaceString;
	}
}
