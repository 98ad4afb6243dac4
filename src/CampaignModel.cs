/*
 * Holds the campaign state for the whole run: locked and completed flags per level for campaigns 0
 * and 1, the last played level of each, purchase ownership, and per-campaign story number rows.
 * Most accessors switch on currCampaignId, so callers set it first, and ids other than 0 and 1
 * fall to defaults. Progress goes to and from a JSONObject, while ownership lives in PlayerPrefs.
 * Init wires the purchase API, whose callbacks mark campaigns bought and raise OnCampaignBought or
 * OnPurchaseFailed for the menus that listen.
 */
using UnityEngine;
using System.Collections.Generic;

public class CampaignModel : MonoBehaviour {
	public delegate void LoadLevelDelegate(string levelName);
	public LoadLevelDelegate OnLoadLevel;

	public delegate void CampaignBoughtDelegate(int campNr);
	public CampaignBoughtDelegate OnCampaignBought;

	public delegate void CampaignLevelStateDelegate(int level, bool boolean);
	public CampaignLevelStateDelegate OnCampaignLevelLocked;
	public CampaignLevelStateDelegate OnCampaignLevelCompleted;

	public delegate void CampaignPurchaseFailed();
	public CampaignPurchaseFailed OnPurchaseFailed;

	/// <summary>
	/// Static, so only the first CampaignModel to wake becomes Instance; any later one destroys its
	/// own GameObject in Awake.
	/// </summary>
	private static bool created = false;

	private static CampaignModel m_Singleton;
	public static CampaignModel Instance
	{
		get
		{
			return m_Singleton;
		}
	}

	public List<CampaignLevelState> campaignLevelStates;
	public List<CampaignLevelState> campaign_1_LevelStates;

	const int TIME_SHOW_NEW = 2592000; //60x60x24x30

	/// <summary>
	/// -1 means no level played yet; ResetCampaign restores it, and CampaignMenu checks for it
	/// before offering continue.
	/// </summary>
	int lastPlayedCampaignLevel = -1;
	int lastPlayedCampaign_1_Level = -1;

	public int currCampaignId;

	/// <summary>
	/// Indexed [campaign][row][level]. Row 0 feeds StartLevelStoryNumbers, row 1
	/// EndLevelSuccesStoryNumbers and row 2 EndLevelFailedStoryNumbers. Each row holds 10 entries
	/// for campaign 0 and 15 for campaign 1, the level counts GameBuilder creates.
	/// </summary>
	int[][][] CampaignStoryList = new int[][][]
	{
		// Campaign 0
		new int[][]
		{
			new int[] {1, 4, 8, 14, 17, 22, 26, 29, 32, 37},
			new int[] {2, 5, 12, 15, 20, 24, 27, 30, 34, 46},
			new int[] {3, 7, 13, 16, 21, 25, 28, 31, 36, 49},
		},

		// Campaign 1
		new int[][]
		{
			new int[] {1, 5, 10, 13, 18, 23, 27, 30, 34, 37, 40, 43, 49, 53, 57},
			new int[] {2, 6, 11, 15, 20, 24, 28, 31, 35, 38, 41, 45, 50, 54, 59},
			new int[] {4, 9, 12, 17, 22, 26, 29, 33, 36, 39, 42, 48, 52, 56, 61},
		}
	};

	protected void Awake() {
		if (!created) {
			m_Singleton = this;
			created = true;
		}
		else {
			Destroy( gameObject );
		}
	}

	public void Init() {
		InitPurchase();
	}

	// Requests the last played level of the given campaign
	public int RequestLastPlayedCampaignLevel(int campaignId) {
		// Takes the campaign as an argument instead of reading currCampaignId, and an unknown id
		// returns 0.
		int level = 0;

		switch( campaignId )
		{
			case 0:
				level = lastPlayedCampaignLevel;
			break;

			case 1:
				level = lastPlayedCampaign_1_Level;
			break;
		}
		return level;
	}

	public int LastPlayedCampaignLevel {
		get {
			int lastPlayedCampaign = 0;

			switch( currCampaignId )
			{
				case 0:
					lastPlayedCampaign = lastPlayedCampaignLevel;
				break;

				case 1:
					lastPlayedCampaign = lastPlayedCampaign_1_Level;
				break;
			}

			return lastPlayedCampaign;
		}
		set {
			switch( currCampaignId )
			{
				case 0:
					lastPlayedCampaignLevel = value;
				break;

				case 1:
					lastPlayedCampaign_1_Level = value;
				break;
			}
		}
	}

	/// <summary>
	/// level indexes the current campaign's list, so it must be below GetCampaignLevelAmount or the
	/// list lookup throws; other campaign ids return false.
	/// </summary>
	public bool GetCampaignLevelLocked(int level) {
		bool locked = false;

		switch( currCampaignId )
		{
			case 0:
				locked = campaignLevelStates[level].locked;
			break;

			case 1:
				locked = campaign_1_LevelStates[level].locked;
			break;
		}

		return locked;
	}

	/// <summary>
	/// The locked event fires only when campaign 0 or 1 is current, and it reports the level index
	/// without the campaign.
	/// </summary>
	public void SetCampaignLevelLocked(int level, bool locked) {
		switch( currCampaignId )
		{
			case 0:
				campaignLevelStates[level].locked = locked;

				if(OnCampaignLevelLocked != null){
					OnCampaignLevelLocked.Invoke(level, locked);
				}
			break;

			case 1:
				campaign_1_LevelStates[level].locked = locked;

				if(OnCampaignLevelLocked != null){
					OnCampaignLevelLocked.Invoke(level, locked);
				}
			break;
		}
	}

	public bool GetCampaignLevelCompleted(int level) {
		bool completed = false;

		switch( currCampaignId )
		{
			case 0:
				completed = campaignLevelStates[level].completed;
			break;

			case 1:
				completed = campaign_1_LevelStates[level].completed;
			break;
		}

		return completed;
	}

	public void SetCampaignLevelCompleted(int level, bool completed) {
		switch( currCampaignId )
		{
			case 0:
				campaignLevelStates[level].completed = completed;
			break;

			case 1:
				campaign_1_LevelStates[level].completed = completed;
			break;
		}

		// Unlike the locked setter, this event fires for any currCampaignId, even when no list was
		// changed.
		if(OnCampaignLevelCompleted != null){
			OnCampaignLevelCompleted.Invoke(level, completed);
		}
	}

	public int GetCampaignLevelAmount() {
		// Default is 10
		int amount = 10;

		switch( currCampaignId )
		{
			case 0:
				amount = campaignLevelStates.Count;
			break;

			case 1:
				amount = campaign_1_LevelStates.Count;
			break;
		}

		return amount;
	}

	public string GetSaveKeyForCampaignLevel() {
		// Default save key
		string key = "SaveKeyCampaignLevel";
		
		switch( currCampaignId )
		{
			case 0:
				key = "SaveKeyCampaignLevel";
			break;

			case 1:
				key = "SaveKeyCampaign1Level";
			break;
		}

		return key;
	}

	public JSONObject GetCampaignProgressSaveData() {
		JSONObject jsonObject = new JSONObject();

		// Both campaigns are written whatever currCampaignId is. Campaign 0's level 3 uses
		// locked_3 and campaign 1's uses locked_3_1, so the two sets never collide.
		jsonObject.AddField("LastPlayedCampaignLevel", lastPlayedCampaignLevel);
		jsonObject.AddField("LastPlayedCampaignLevel_1", lastPlayedCampaign_1_Level);
		
		for(int i = 0; i < campaignLevelStates.Count; i++) {
			jsonObject.AddField("locked_" + i, campaignLevelStates[i].locked);
			jsonObject.AddField("completed_" + i, campaignLevelStates[i].completed);
		}

		for(int i = 0; i < campaign_1_LevelStates.Count; i++) {
			jsonObject.AddField("locked_" + i + "_1", campaign_1_LevelStates[i].locked);
			jsonObject.AddField("completed_" + i + "_1", campaign_1_LevelStates[i].completed);
		}

		return jsonObject;
	}

	// Get campaign progress from disc and send to Campaign model
	public void SetCampaignProgressSaveData(JSONObject jsonObject) {
		// Missing data starts both campaigns fresh. Each half of the save is also checked on its
		// own, so a save without campaign 1 fields resets only campaign 1.
		if(jsonObject == null || jsonObject.IsNull) {
			ResetCampaign(0);
			ResetCampaign(1);
			return;
		}
		if(jsonObject.HasField("LastPlayedCampaignLevel")) {
			// The stored number comes back as a float and is cast to int.
			lastPlayedCampaignLevel = (int)jsonObject["LastPlayedCampaignLevel"].n;

			// A save from before a level was added stops at the levels it holds.
			for(int i = 0; i < campaignLevelStates.Count && jsonObject.HasField("locked_" + i); i++) {
				campaignLevelStates[i].locked = jsonObject["locked_" + i].b;
				campaignLevelStates[i].completed = jsonObject["completed_" + i].b;
			}
		}
		else {
			ResetCampaign(0);
		}
		
		
		if(jsonObject.HasField("LastPlayedCampaignLevel_1")) {
			lastPlayedCampaign_1_Level = (int)jsonObject["LastPlayedCampaignLevel_1"].n;
			
			for(int i = 0; i < campaign_1_LevelStates.Count && jsonObject.HasField("locked_" + i + "_1"); i++) {
				campaign_1_LevelStates[i].locked = jsonObject["locked_" + i + "_1"].b;
				campaign_1_LevelStates[i].completed = jsonObject["completed_" + i + "_1"].b;
			}
		}
		else {
			ResetCampaign(1);
		}
	}

	/// <summary>
	/// Sets currCampaignId to the campaign being reset and leaves it there, so the Set calls below
	/// reach the right list; after loading null data it is left at 1. Level 0 ends unlocked, the
	/// rest locked and all uncompleted, and each step raises the level events.
	/// </summary>
	void ResetCampaign(int campaignId) {
		currCampaignId = campaignId;
		List<CampaignLevelState> campaignLevelStatesPointer = campaignLevelStates; // Dummi value for compile

		// Get current campaigns settings
		if(campaignId == 0) {
			campaignLevelStatesPointer = campaignLevelStates;
			lastPlayedCampaignLevel = -1;
		}
		else if(campaignId == 1) {
			campaignLevelStatesPointer = campaign_1_LevelStates;
			lastPlayedCampaign_1_Level = -1;
		}

		// Set first level to unlocked and uncompleted
		SetCampaignLevelLocked (0, false);
		SetCampaignLevelCompleted (0, false);
		
		// Set all other levels to locked and uncompleted
		for (int i = 1; i < campaignLevelStatesPointer.Count; i++) {
			SetCampaignLevelLocked (i, true);
			SetCampaignLevelCompleted(i, false);
		}
	}

	/// <summary>
	/// Subscribes the buy handler, then starts the purchase API with the product list, passing
	/// PurchaseInitCompleted as its completion callback.
	/// </summary>
	void InitPurchase() {
		Debug.Log ("InitPurchase");
		
		List<string> productList = InAppProduct.GetProductList();
		
		ApiManager.PurchaseAPI.OnBuyCompleted += PurchaseCampaignCompleted;
		ApiManager.PurchaseAPI.Init (productList, PurchaseInitCompleted);
	}

	public void BuyCampaign(int campaignNr) {
		Debug.Log ("BuyCampaign " + campaignNr);
		// Only campaign 1 maps to a store product; other numbers do nothing.
		switch (campaignNr) {
		case 1:
			ApiManager.PurchaseAPI.BuyProduct("com.norvira.stratego.singleplayer.campaign2");
			break;
		default:
			break;
		}
	}


	#region Purchase
	private void PurchaseInitCompleted(bool succes)
	{
		Debug.Log ("PurchaseInitCompleted " + succes);

		// After a successful start, if campaign 1 is not yet marked bought locally but the store
		// reports its product as bought, it is marked bought, which also raises OnCampaignBought.
		if(succes)
		{
			// Campaign 2
			if(GetCampaignBought(1) == false)
			{
				ProductVO productVO = ApiManager.PurchaseAPI.GetProductInfo("com.norvira.stratego.singleplayer.campaign2");
				if(productVO != null && productVO.bought == true)
				{
					SetCampaignBoughtByProductId("com.norvira.stratego.singleplayer.campaign2");
				}
			}
		}
	}
	
	private void PurchaseCampaignCompleted(bool succes, string productId)
	{
		// Handle buying
		if (succes)
		{
			// A success is tracked as Purchase:<productId> with value 1 before ownership is
			// stored. A failure only logs and raises OnPurchaseFailed, which CampaignMenu uses to
			// re-enable its unlock button.
			ApiManager.AnalyticsAPI.Track("Purchase:" + productId, 1f);
			SetCampaignBoughtByProductId(productId);
		}
		else
		{ 
			Debug.LogError ("PurchaseCampaign Failed; id= " + productId);
			// Buy failed

			if (OnPurchaseFailed != null) {
				OnPurchaseFailed ();
			}
		}
	}
	#endregion

	public void SetCampaignBoughtByProductId(string productId) {
		Debug.Log ("SetCampaignBoughtByProductId " + productId);
		
		// Unknown product ids are ignored and raise no event.
		switch(productId) {
		case "com.norvira.stratego.singleplayer.campaign2":
			SetCampaignBought(1);
			
			if(OnCampaignBought != null){
				OnCampaignBought(1);
			}
			break;
		}
	}

	void SetCampaignBought(int campaignNr) {
		Debug.Log ("SetCampaignBought " + campaignNr);

		// GetCampaignBought checks only that the key exists and never reads the stored text.
		PlayerPrefs.SetString("campaign_" + campaignNr, "true");
	}

	public bool GetCampaignBought(int campaignNr) {
		Debug.Log ("GetCampaignBought " + campaignNr + " " + PlayerPrefs.HasKey("campaign_" + campaignNr));
		if(campaignNr == 0) // First campaign is always bought
		{ 
			return true;
		}
		if(PlayerPrefs.HasKey("campaign_" + campaignNr)) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Never true for campaign 0, which GetCampaignBought always reports as bought.
	/// </summary>
	public bool AllowedToShowUpsell(int campaignNr) {
		if(GetCampaignBought(campaignNr)) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Rows are picked by currCampaignId, which must be 0 or 1 or the array lookup throws.
	/// </summary>
	public int[] StartLevelStoryNumbers {
		get {
			return CampaignStoryList[this.currCampaignId][0];
		}
	}

	public int[] EndLevelSuccesStoryNumbers {
		get {
			return CampaignStoryList[this.currCampaignId][1];
		}
	}

	public int[] EndLevelFailedStoryNumbers {
		get {
			return CampaignStoryList[this.currCampaignId][2];
		}
	}
}
