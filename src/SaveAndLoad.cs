/*
 * Singleton that moves game data between in-memory owners and the storage API under the keys in
 * SaveKeys. Save asks the owner of a key for its JSON and writes the string. Load only requests
 * data; the storage API's OnDataLoaded event delivers key and value to LoadCompleted, which hands
 * parsed JSON back to the owner. Reset clears stored data, then sends an empty string down the
 * same path. The first instance becomes Instance; later ones destroy their game objects.
 */
using UnityEngine;

public class SaveAndLoad : MonoBehaviour {
	private static bool created = false;
	private static SaveAndLoad m_Singleton;

	public static SaveAndLoad Instance {
		get { return m_Singleton; }
	}

	protected void Awake () {
		// Set by the first instance to wake; any later instance destroys its own game object.
		if (!created) {
			m_Singleton = this;
			created = true;

			// The listener is added before LoadAll so replies to these requests reach
			// LoadCompleted.
			HandleListeners (true);
            LoadAll();
		} else {
			Destroy (transform.gameObject);
		}
	}
	
	private void HandleListeners(bool add) {
		if (add) {
			ApiManager.StorageAPI.OnDataLoaded += LoadCompleted;	
		} else {
			ApiManager.StorageAPI.OnDataLoaded -= LoadCompleted;
		}
	}

	/// <summary>
	/// Only the five global keys; the battle-level keys are not included here.
	/// </summary>
	public void SaveAll() {
		Save (SaveKeys.EVENTS);
		Save (SaveKeys.ACHIEVEMENTS);
		Save (SaveKeys.CAMPAIGN_PROGRESS);
		Save (SaveKeys.SETTINGS);
		Save (SaveKeys.BATTLE_FORMATION);
	}

	public void Save(string key) {
		JSONObject data = null;

		// An unlisted key leaves data null and nothing is written; the battle-level keys each ask
		// the game model for data under their own key.
		switch (key) {
		case SaveKeys.EVENTS:
			data = EventManager.Instance.GetDataToSave ();
			break;
		case SaveKeys.ACHIEVEMENTS:
			data = AchManager.Instance.GetDataToSave ();
			break;
		case SaveKeys.CAMPAIGN_PROGRESS:
			data = CampaignModel.Instance.GetCampaignProgressSaveData ();
			break;
		case SaveKeys.CAMPAIGN_1_LEVEL:
		case SaveKeys.CAMPAIGN_LEVEL:
			data = GameModel.Instance.GetBattleLevelSaveData (key);
			break;
        case SaveKeys.BATTLE_LEVEL:
            data = GameModel.Instance.GetBattleLevelSaveData(key);
            break;
        case SaveKeys.QUICK_BATTLE_LEVEL:
			data = GameModel.Instance.GetBattleLevelSaveData (key);
			break;
		case SaveKeys.SETTINGS:
			data = GameModel.Instance.GetSettingsSaveData ();
			break;
		case SaveKeys.BATTLE_FORMATION:
			data = UnitSetupGenerator.Instance.GetDataToSave();
			break;
		}

		if (data != null) {
			ApiManager.StorageAPI.SaveData (key, data.ToString ());
		}
	}

	public void LoadAll() {
        Debug.Log("LOAD ALL!");
        Load (SaveKeys.EVENTS);
		Load (SaveKeys.ACHIEVEMENTS);
		Load (SaveKeys.CAMPAIGN_PROGRESS);
		Load (SaveKeys.SETTINGS);
		Load (SaveKeys.BATTLE_FORMATION);
	}
	
	/// <summary>
	/// The owning model is updated only when the storage API raises OnDataLoaded for this key.
	/// </summary>
	public void Load(string saveType) {
		ApiManager.StorageAPI.LoadData(saveType);
	}

	/// <summary>
	/// Every known key gets its value parsed as JSON; after Reset the owner receives a JSONObject
	/// built from an empty string.
	/// </summary>
	private void LoadCompleted(string key, string value) {
		switch (key) {
		case SaveKeys.EVENTS:
			EventManager.Instance.SetSavedData(new JSONObject(value));
			break;
		case SaveKeys.ACHIEVEMENTS:
			AchManager.Instance.SetSavedData(new JSONObject(value));
			break;
		case SaveKeys.CAMPAIGN_PROGRESS:
			CampaignModel.Instance.SetCampaignProgressSaveData(new JSONObject(value));
			break;
		case SaveKeys.CAMPAIGN_1_LEVEL:
		case SaveKeys.CAMPAIGN_LEVEL:
			GameModel.Instance.SetBattleLevelSaveData(new JSONObject(value), key);
			break;
        case SaveKeys.BATTLE_LEVEL:
			            GameModel.Instance.SetBattleLevelSaveData(new JSONObject(value), key);
			            break;
        case SaveKeys.QUICK_BATTLE_LEVEL:
			GameModel.Instance.SetBattleLevelSaveData(new JSONObject(value), key);
			break;
		case SaveKeys.SETTINGS:
			GameModel.Instance.SetSettingsSaveData(new JSONObject(value));
			break;
		case SaveKeys.BATTLE_FORMATION:
			UnitSetupGenerator.Instance.SetSavedData(new JSONObject(value));
			break;
		}
	}

	public bool HasKey(string key) {
		return ApiManager.StorageAPI.HasData(key);
	}
	
	/// <summary>
	/// Achievements are not reset here, so they survive a full reset.
	/// </summary>
	public void ResetAll() {
		Reset (SaveKeys.EVENTS);
		Reset (SaveKeys.CAMPAIGN_PROGRESS);
		Reset (SaveKeys.CAMPAIGN_LEVEL);
		Reset (SaveKeys.CAMPAIGN_1_LEVEL);
        Reset(SaveKeys.BATTLE_LEVEL);
        Reset (SaveKeys.QUICK_BATTLE_LEVEL);
		Reset (SaveKeys.SETTINGS);
		Reset (SaveKeys.BATTLE_FORMATION);
	}
	
	public void Reset(string key) {
		Debug.Log ("Reset key = " + key);
		ApiManager.StorageAPI.ResetData(key);
		
		LoadCompleted(key, string.Empty);
	}
	
	/// <summary>
	/// Saves the global data before removing the listener.
	/// </summary>
	void OnDestroy() {
		SaveAll ();
		HandleListeners (false);
	}
}
