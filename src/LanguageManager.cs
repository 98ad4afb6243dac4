/*
 * Keeps the active translation table and returns translated strings by id, with one instance
 * reachable through Instance. Callers choose a language with SetLanguage, which swaps the table
 * and raises OnLanguageChanged so that listeners redraw. GetText then reads from that table.
 */
using UnityEngine;
using System.Collections.Generic;

public class LanguageManager : MonoBehaviour {

	/// <summary>
	/// This map is shared by every instance. SetLanguage throws KeyNotFoundException for any
	/// LanguageTypes value that is missing here.
	/// </summary>
	private static Dictionary<LanguageTypes, ILanguage> availableLanguages = new Dictionary<LanguageTypes, ILanguage> { { LanguageTypes.Dutch, new NL () }, { LanguageTypes.English, new EN () } };
	
	public delegate void LanguageChanged(LanguageTypes newLang);
	public event LanguageChanged OnLanguageChanged;
	
	public LanguageTypes m_LanguageType;
	private ILanguage currentLanguage;
	public LanguageTypes selectedLanguage;
	
	private static LanguageManager m_Singleton;
	public static LanguageManager Instance { get{return m_Singleton;} }
	
	private static bool created = false;


	
	/// <summary>
	/// The first LanguageManager to wake becomes Instance, and any later one destroys its own
	/// GameObject. The static flag is never cleared.
	/// </summary>
	protected void Awake()
	{
		if(!created)
		{
			m_Singleton = this;
			created = true;
		}
		else
		{
			Destroy(transform.gameObject);
		}
	}
	
	/// <summary>
	/// Needs an earlier SetLanguage call, because currentLanguage is only assigned there.
	/// </summary>
	public string GetText(string _ids)
	{
		return currentLanguage.getText(_ids);
	}
	
	public void SetLanguage(LanguageTypes language)
	{
		currentLanguage = availableLanguages[language];
		selectedLanguage = language;
	
		if(OnLanguageChanged != null) OnLanguageChanged(selectedLanguage);
	}
	
	public LanguageTypes GetSelectedLanguage()
	{
		return selectedLanguage;
	}
	
	public List<LanguageTypes> GetAvailableLanguages()
	{
		List<LanguageTypes> availableLanguagesNames = new List<LanguageTypes>();
		foreach(var pair in availableLanguages)
		{
			availableLanguagesNames.Add(pair.Key);
		}
		return availableLanguagesNames;
	}
	
	
}
