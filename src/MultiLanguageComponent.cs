/*
 * Shows a translated string in the Text component on the same GameObject and redraws it when the
 * LanguageManager language changes. The key is looked up through LanguageManager, and ShowText
 * then applies the optional replacement and uppercasing before it writes the result.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MultiLanguageComponent : MonoBehaviour
{
	public string key;
	public bool useCaps;
	public LanguageObject langObj;

	/// <summary>
	/// LanguageManager.Instance must already exist here. With an empty key the component still
	/// subscribes but shows nothing.
	/// </summary>
	void Start ()
	{
		LanguageManager.Instance.OnLanguageChanged += OnLanguageChanged;
		if (key != string.Empty) {
			if(langObj == null){
				langObj = new LanguageObject(useCaps,string.Empty,string.Empty);
			}
			ShowText (Text, langObj);
		}
	}
	
	/// <summary>
	/// Redraws using useCaps alone, so any replacement held in langObj is not applied again.
	/// </summary>
	private void OnLanguageChanged (LanguageTypes newLang)
	{
		ShowText(Text, new LanguageObject(useCaps,string.Empty,string.Empty));
	}
	
	private string Text {
		get {
			return LanguageManager.Instance.GetText (key);
		}
	}
	
	public void ShowTextWithIds (string ids, LanguageObject _langObj = null)
	{
		key = ids;
		langObj = _langObj;
		string str = LanguageManager.Instance.GetText(ids);
		ShowText (str, _langObj);
	}
	
	public void ShowTextWithIds (string _ids, bool _useCaps){
		key = _ids;
		useCaps = _useCaps;
		langObj = new LanguageObject(_useCaps, string.Empty, string.Empty);
		string str = LanguageManager.Instance.GetText (_ids);
		ShowText (str, langObj);
	}
	
	/// <summary>
	/// The replacement runs before uppercasing, so pattern "{0}" with "12" turns "Score {0}" into
	/// "SCORE 12". An empty pattern is skipped, which also keeps string.Replace from throwing on an
	/// empty search value.
	/// </summary>
	public void ShowText (string text, LanguageObject _langObj = null)
	{
		if(_langObj != null){
			if(_langObj.replacePattern != string.Empty){
				text = text.Replace(_langObj.replacePattern, _langObj.replaceString);
			}
			if(_langObj.upperCase){
				text = text.ToUpper();
			}
			
		}
		Text txt = GetComponent<Text> ();
		if (txt == null) {
			return;
		}
		txt.text = text;
	}
	
	
	void Update ()
	{
	}
}
