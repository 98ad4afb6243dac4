/*
 * Builds starting unit layouts for both players and passes them to listeners through the
 * OnSetupGeneratedPlayer1 and OnSetupGeneratedBothPlayers delegates rather than returning them. A
 * setup is an int[,] with one row per unit, holding rank, x and y. GetUnitInfoList turns those
 * rows into UnitInfoObject lists and can reorder them. Defined setups come from config by id and
 * random ones by army size. Human edits live in config.savedSetups, and GetDataToSave and
 * SetSavedData turn that dictionary into JSON text and back.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class UnitSetupGenerator
{
	private UnitSetupConfig config;

	/// <summary>
	/// Compared against Random.Range(0, 100), which gives 0 to 99, so a value below 50 hits in 50
	/// of 100 cases.
	/// </summary>
	private int CHANCE_RANDOM_PREDEFINED_SETUP = 50;//%

	
	public delegate void SetupBothPlayersDelegate(int unitAmount, List<UnitInfoObject> unitInfoListPlayer1, List<UnitInfoObject> unitInfoListPlayer2, bool savedData);
	public delegate void SetupPlayer1Delegate(string unitSetupId, bool original, List<UnitInfoObject> unitInfoListPlayer1);
	
	public SetupPlayer1Delegate OnSetupGeneratedPlayer1;
	public SetupBothPlayersDelegate OnSetupGeneratedBothPlayers;
	
	private int[,] _unitSetup;

	private static UnitSetupGenerator instance = null;
	/// <summary>
	/// Created on first access and reused after that.
	/// </summary>
	public static UnitSetupGenerator Instance
	{
		get { 
			if (instance == null) {
				instance = new UnitSetupGenerator ();
			}
			return instance;
		}
	}
	
	public UnitSetupGenerator ()
	{
		config = new UnitSetupConfig();
	}
	



	/// <summary>
	/// Uses the config defaults, never saved edits, does not flip, and reports -1 as the unit
	/// amount.
	/// </summary>
	public void GenerateDefinedSetupForBothPlayers(string setupIdPlayer1, string setupIdPlayer2)
	{
		List<UnitInfoObject> unitInfoListPlayer1 = GetUnitInfoList(config.GetUnitSetup( setupIdPlayer1), GameConstants.PLAYER_1_ID);
		List<UnitInfoObject> unitInfoListPlayer2 = GetUnitInfoList(config.GetUnitSetup( setupIdPlayer2), GameConstants.PLAYER_2_ID);
		if(OnSetupGeneratedBothPlayers!= null) OnSetupGeneratedBothPlayers(-1, unitInfoListPlayer1, unitInfoListPlayer2, false);
	}

	/// <summary>
	/// With 40 units each player gets a predefined setup only when that player's own roll is below
	/// 50. Otherwise the list stays null, and null is what the listener receives. Any other amount
	/// always gives both players a random predefined setup.
	/// </summary>
	public void GenerateRandomSetupForBothPlayers( int unitAmount)
	{
		int randomNumber = UnityEngine.Random.Range(0, 100);
		List<UnitInfoObject> unitInfoListPlayer1 = null;
		List<UnitInfoObject>  unitInfoListPlayer2 = null;
		if (unitAmount == 40 ) {
			//at the beginning of a match there is a high chance of 50% that the computer takes a previously defined unitSetup so that it is sure that every setup is added. 
			//therewith we can get data of different setups and add new setups.
			if (randomNumber < CHANCE_RANDOM_PREDEFINED_SETUP)
				unitInfoListPlayer1 = GetUnitInfoList (config.GetRandomUnitSetupWithArmySize (unitAmount), GameConstants.PLAYER_1_ID, true);
			Debug.Log ("GenerateRandomSetupForBothPlayers " + unitAmount + " unitInfoListPlayer1= "+unitInfoListPlayer1+" randomNumber= "+randomNumber);
			randomNumber = UnityEngine.Random.Range(0, 100);
			if (randomNumber < CHANCE_RANDOM_PREDEFINED_SETUP)
				unitInfoListPlayer2 = GetUnitInfoList( config.GetRandomUnitSetupWithArmySize(unitAmount),GameConstants.PLAYER_2_ID, true);
		} else {
			unitInfoListPlayer1 = GetUnitInfoList( config.GetRandomUnitSetupWithArmySize(unitAmount), GameConstants.PLAYER_1_ID, true);
			unitInfoListPlayer2 = GetUnitInfoList( config.GetRandomUnitSetupWithArmySize(unitAmount), GameConstants.PLAYER_2_ID, true);
		}
		Debug.Log ("GenerateRandomSetupForBothPlayers " + unitAmount + " unitInfoListPlayer1= "+unitInfoListPlayer2+" randomNumber= "+randomNumber);
		if(OnSetupGeneratedBothPlayers!= null) OnSetupGeneratedBothPlayers(unitAmount, unitInfoListPlayer1, unitInfoListPlayer2, false);
	}

	/// <summary>
	/// True only when an edited version of this setup id has been saved.
	/// </summary>
	public bool CheckSetupCustom (string unitSetupId)
	{
		if (config.savedSetups.ContainsKey (unitSetupId))
			return true;
		return false;
	}

	/// <summary>
	/// Without reset, a saved edit wins and original is false. Otherwise the config default is used
	/// and original is true. With reset the saved edit is also deleted, after the default has been
	/// chosen, so later calls return the default as well.
	/// </summary>
	public void GenerateDefinedSetupForHuman(string unitSetupId, bool reset = false)
	{
		int[,] unitSetup = null;
		bool original =false;
		if (!reset && config.savedSetups.ContainsKey ( unitSetupId))
		{			
			original =false;
			unitSetup = config.savedSetups[unitSetupId];
		} else 
		{			
			original =true;
			unitSetup = config.GetUnitSetup( unitSetupId);
		}

		if (reset && config.savedSetups.ContainsKey (unitSetupId)) {
			Debug.Log ("RESET");

			config.savedSetups.Remove (unitSetupId);
		}
		Debug.Log ("GenerateDefinedSetupForHuman = "+ original + " saved? ="+config.savedSetups.ContainsKey (unitSetupId)) ;
		// The units are tagged with the human's player id, whichever number that is.
		List<UnitInfoObject>  unitInfoListPlayer1 = GetUnitInfoList( unitSetup, GameModel.Instance.HumanPlayerId);
		if(OnSetupGeneratedPlayer1!= null) OnSetupGeneratedPlayer1(unitSetupId,original, unitInfoListPlayer1);
	}

	/// <summary>
	/// Always returns the config default for the id, ignores saved edits and does not flip.
	/// </summary>
	public List<UnitInfoObject> GetDefinedSetup(string unitSetupId, int player)
	{
		return GetUnitInfoList( config.GetUnitSetup(unitSetupId), player);
	}

	/// <summary>
	/// Stores the units as rank, x, y rows in list order, so a flipped list is saved flipped. An
	/// existing entry for the id is overwritten.
	/// </summary>
	public void SetDefinedSetup(string unitSetupId, List<UnitInfoObject>  unitInfoListPlayer)
	{
		Debug.Log ("SetDefinedSetup ");
		int[,] unitSetup = new int[unitInfoListPlayer.Count,3];
		for (int i =0 ;i< unitInfoListPlayer.Count;i++)
		{
			unitSetup [i, 0] = unitInfoListPlayer[i].rank;
			unitSetup [i, 1] = unitInfoListPlayer[i].x;
			unitSetup [i, 2] = unitInfoListPlayer[i].y;
		}
		if (config.savedSetups == null) {
			config.savedSetups = new Dictionary<string, int[,]> ();
		}
		if (config.savedSetups.ContainsKey (unitSetupId)) {

			config.savedSetups [unitSetupId] = unitSetup;
		} else {
			
			config.savedSetups.Add (unitSetupId, unitSetup);
		}

	}

	/// <summary>
	/// With 40 units the list is null unless the roll is below 50. The listener receives the fixed
	/// id "unkown" with original set to true.
	/// </summary>
	public void GenerateRandomSetupForHuman (int unitAmount)
	{
		int randomNumber = UnityEngine.Random.Range(0, 100);
		List<UnitInfoObject> unitInfoListPlayer1 = null;
		if (unitAmount != 40 || randomNumber < CHANCE_RANDOM_PREDEFINED_SETUP)
		 unitInfoListPlayer1 = GetUnitInfoList (config.GetRandomUnitSetupWithArmySize (unitAmount), GameModel.Instance.HumanPlayerId, true);
		if (OnSetupGeneratedPlayer1 != null)
			OnSetupGeneratedPlayer1 ("unkown",true, unitInfoListPlayer1);
	}


	/// <summary>
	/// The listener's argument slots follow player number, so the human list goes first when the
	/// human is player 1 and second otherwise.
	/// </summary>
	public void GenerateRandomSetupForEnemy ( int unitAmount, List<UnitInfoObject>  humanPlayer)
	{
		int randomNumber = UnityEngine.Random.Range(0, 100);
		 List<UnitInfoObject> unitInfoListPlayer2 = null;
		if (unitAmount != 40 || randomNumber < CHANCE_RANDOM_PREDEFINED_SETUP)
		unitInfoListPlayer2 = GetUnitInfoList( config.GetRandomUnitSetupWithArmySize( unitAmount), GameModel.Instance.EnemyPlayerId, true);

		if (OnSetupGeneratedBothPlayers != null) {
			if (GameModel.Instance.HumanPlayerId == GameConstants.PLAYER_1_ID)
				OnSetupGeneratedBothPlayers (unitAmount, humanPlayer, unitInfoListPlayer2, false);
			else
				OnSetupGeneratedBothPlayers (unitAmount, unitInfoListPlayer2, humanPlayer, false);
		}
	}

	/// <summary>
	/// The unit count is setup.Length / 3, so a 40 by 3 array gives 40 units. Random.Range(0, 2)
	/// returns 0 or 1, so with randomFlip half the calls reorder the rows. Rows are then taken in
	/// blocks of ten, each block backwards, and indexes at or past uAmount are skipped. For 25
	/// units the order is 9 down to 0, then 19 down to 10, then 24 down to 20. When flipped, rows
	/// past index 39 are never added. Each unit keeps its row index u and its coordinates; only the
	/// list order changes.
	/// </summary>
	private List<UnitInfoObject>  GetUnitInfoList( int[,] setup, int player, bool randomFlip = false)
	{
		List<UnitInfoObject> unitInfoListPlayer = new List<UnitInfoObject>();
		int uAmount = setup.Length / 3;
		int randomNumber = UnityEngine.Random.Range(0, 2);
		if (!randomFlip || randomNumber < 1) {
			for (int u = 0; u < uAmount; u++) {
				unitInfoListPlayer.Add (new UnitInfoObject (u, setup [u, 0], setup [u, 1], setup [u, 2], player, null));
			}
		} else {
			//when flipped, the original order should be added in reversed order  
			for (int u =9; u >= 0; u--) {
				if (u < uAmount) {
					unitInfoListPlayer.Add (new UnitInfoObject (u, setup [u, 0], setup [u, 1], setup [u, 2], player, null));
				}
			}
			for (int u =19; u >= 10; u--) {
				if (u < uAmount) {
					unitInfoListPlayer.Add (new UnitInfoObject (u, setup [u, 0], setup [u, 1], setup [u, 2], player, null));
				}
			}
			for (int u =29; u >= 20; u--) {
				if (u < uAmount) {
					unitInfoListPlayer.Add (new UnitInfoObject (u, setup [u, 0], setup [u, 1], setup [u, 2], player, null));
				}
			}
			for (int u =39; u >= 30; u--) {
				if (u < uAmount) {
					unitInfoListPlayer.Add (new UnitInfoObject (u, setup [u, 0], setup [u, 1], setup [u, 2], player, null));
				}
			}
		}
		return unitInfoListPlayer;
	}


	/// <summary>
	/// Each saved setup becomes one field under its id, with rows joined by "|" and values by ",".
	/// Rows {3,0,1} and {5,2,1} give "3,0,1|5,2,1".
	/// </summary>
	public JSONObject GetDataToSave ()
	{
		JSONObject jsonObject = new JSONObject ();
		foreach(KeyValuePair<string, int[,]> entry in config.savedSetups)
		{
			int uAmount = entry.Value.Length / 3;
			string[] unitSetupString = new string[uAmount];
			for (int u =0; u<uAmount ; u++) {
				unitSetupString [u] = entry.Value [u, 0] + "," + entry.Value [u, 1] + "," + entry.Value [u, 2];
			}
			jsonObject.AddField (entry.Key, string.Join ("|", unitSetupString));
			
		}
		return jsonObject;
	}

	/// <summary>
	/// A null argument leaves the current saved setups as they are. Otherwise they are replaced
	/// outright, and only keys "40_1" to "40_6" are read back, so entries saved under other ids are
	/// dropped.
	/// </summary>
	public void SetSavedData (JSONObject jsonObject)
	{
		if (jsonObject == null)
			return;
		string key = string.Empty;

		config.savedSetups = new Dictionary<string, int[,]> ();
		for (int i =1; i<= 6; i++) {
			key = "40_" + i;
			if (jsonObject.HasField (key)) {
				string[] unitSetupString = jsonObject [key].str.Split (new char[]{ '|' });
				int[,] unitSetup = new int[unitSetupString.Length, 3];
				// int.Parse throws on non-numeric text, and a row with fewer than three fields
				// throws IndexOutOfRangeException. Because savedSetups was already replaced, keys
				// loaded earlier stay and the failing one is lost.
				for (int s = 0; s < unitSetupString.Length; s++) {
					string[] setup = unitSetupString [s].Split (new char[]{ ',' });
					unitSetup [s, 0] = int.Parse (setup [0]);
					unitSetup [s, 1] = int.Parse (setup [1]);
					unitSetup [s, 2] = int.Parse (setup [2]);
				}
				config.savedSetups.Add (key, unitSetup);
			}
		}
		
	}

}
