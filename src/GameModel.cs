using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The player's settings and the state of the level being played. Lives on the persistent root;
/// the first instance becomes Instance and later ones destroy their GameObject.
/// </summary>
public class GameModel : MonoBehaviour
{
	public delegate void DifficultyChangeDelegate(int difficulty);
	public event DifficultyChangeDelegate OnDifficultyChange;

	private static GameModel m_Singleton;
	public static GameModel Instance { get { return m_Singleton; } }

	private static bool created = false;

	// Build and platform
	public string VersionNr { get; set; }
	public string BundleIdentifier { get; set; }
	public string MultiplayerStoreUrl { get; set; }
	public PlatformTypes PlatformType { get; set; }
	public bool IsAmazon { get; set; }

	// Settings (saved under SaveKeys.SETTINGS)
	private int _difficultyLevel = 2;
	public bool MuteSFX { get; set; }
	public bool MuteMusic { get; set; }
	public bool TenIsHighestRank { get; set; }
	public UnitStyles UnitStyle { get; set; }
	public bool PlayedTutorial { get; set; }
	public bool TipShownRepeatingMoves { get; set; }
	public bool TipShownMarshelBeatSpy { get; set; }
	public bool TipShownSpyBeatMarshel { get; set; }
	public SetupPieceTypes SetupPieceType { get; set; }

	// Battle settings
	public string TerrainType { get; set; }
	public ObstacleTypes Obstacle { get; set; }
	public UnitAmounts UnitAmount { get; set; }
	public string BattleFormationType { get; set; }
	public string SetupIdPlayer1 { get; set; }
	public string SetupIdPlayer2 { get; set; }
	public PlayerTypes Player1 { get; set; }
	public PlayerTypes Player2 { get; set; }
	public int HumanPlayerId { get; set; }

	// The running level
	public int TurnPlayerId { get; set; }
	public float LevelTime { get; set; }
	public int LevelTotalMoves { get; set; }
	public int LevelUnitsCaptured { get; set; }
	public int LevelBombsDefused { get; set; }
	public int LevelHighestRankKilled { get; set; }

	/// <summary>
	/// Both sides of a saved battle, as the last SetBattleLevelSaveData found them; null when there
	/// is none to resume.
	/// </summary>
	public List<UnitInfoObject> SavedBattleUnitSetupPlayer1 { get; private set; }
	public List<UnitInfoObject> SavedBattleUnitSetupPlayer2 { get; private set; }

	// Scene flow
	public string LastPlayedLevelName { get; set; }
	public string LevelToLoad { get; set; }
	public string LevelToLoadAfterTutorial { get; set; }
	public bool OpenBattleSettingsMenu { get; set; }

	/// <summary>
	/// True from StrategoAPI's board set-up until the level ends or the next level loads its
	/// data; only then is there a battle to save.
	/// </summary>
	private bool _battleRunning = false;
	private bool _listeningToBattle = false;

	protected void Awake()
	{
		if (!created)
		{
			m_Singleton = this;
			created = true;
			SetDefaults();
		}
		else
		{
			Destroy(transform.gameObject);
		}
	}

	private void SetDefaults()
	{
		VersionNr = "1.0.0";
		BundleIdentifier = "com.example.singleplayer";
		MultiplayerStoreUrl = "https://play.google.com/store/apps/details?id=com.example.multiplayer.premium";
		PlatformType = PlatformTypes.UNITY_ANDROID;
		IsAmazon = false;

		SetDefaultSettings();

		TerrainType = "GRASS";
		Obstacle = ObstacleTypes.OBSTACLE_0;
		UnitAmount = UnitAmounts.AMOUNT_40;
		BattleFormationType = string.Empty;
		SetupIdPlayer1 = string.Empty;
		SetupIdPlayer2 = string.Empty;
		Player1 = PlayerTypes.HUMAN;
		Player2 = PlayerTypes.AI;
		HumanPlayerId = GameConstants.PLAYER_1_ID;

		LastPlayedLevelName = string.Empty;
		LevelToLoad = string.Empty;
		LevelToLoadAfterTutorial = "MainMenu";
		OpenBattleSettingsMenu = false;

		ResetValues();
	}

	private void SetDefaultSettings()
	{
		DifficultyLevel = 2;
		MuteSFX = false;
		MuteMusic = false;
		TenIsHighestRank = true;
		UnitStyle = UnitStyles.DEFAULT;
		PlayedTutorial = false;
		TipShownRepeatingMoves = false;
		TipShownMarshelBeatSpy = false;
		TipShownSpyBeatMarshel = false;
		SetupPieceType = SetupPieceTypes.RANDOM;
	}

	/// <summary>
	/// 1 easy, 2 normal, 3 hard. Every change is announced through OnDifficultyChange.
	/// </summary>
	public int DifficultyLevel
	{
		get { return _difficultyLevel; }
		set
		{
			_difficultyLevel = value;
			if (OnDifficultyChange != null)
			{
				OnDifficultyChange(_difficultyLevel);
			}
		}
	}

	public int EnemyPlayerId
	{
		get { return HumanPlayerId == GameConstants.PLAYER_1_ID ? GameConstants.PLAYER_2_ID : GameConstants.PLAYER_1_ID; }
	}

	/// <summary>
	/// Battle levels are named "&lt;TERRAIN&gt;_Level_&lt;obstacle&gt;_0".
	/// </summary>
	public bool IsBattle
	{
		get { return Application.loadedLevelName.Contains("_Level_"); }
	}

	/// <summary>
	/// Quick battle levels are named "&lt;TERRAIN&gt;_QuickBattleLevel_0".
	/// </summary>
	public bool IsQuickBattle
	{
		get { return Application.loadedLevelName.Contains("_QuickBattleLevel_"); }
	}

	/// <summary>
	/// Campaign levels are named "Campaign_&lt;campaign&gt;_&lt;level&gt;".
	/// </summary>
	public bool IsCampaign
	{
		get { return Application.loadedLevelName.StartsWith("Campaign_"); }
	}

	public bool IsTutorial
	{
		get { return Application.loadedLevelName.StartsWith("Tutorial_"); }
	}

	/// <summary>
	/// Forgets the saved battle and starts the level's turn and counters afresh. Settings and the
	/// chosen terrain, obstacle and army stay.
	/// </summary>
	public void ResetValues()
	{
		ListenToBattle();
		_battleRunning = false;

		SavedBattleUnitSetupPlayer1 = null;
		SavedBattleUnitSetupPlayer2 = null;

		TurnPlayerId = GameConstants.PLAYER_1_ID;
		LevelTime = 0;
		LevelTotalMoves = 0;
		LevelUnitsCaptured = 0;
		LevelBombsDefused = 0;
		LevelHighestRankKilled = -1;
	}

	#region Settings save

	public JSONObject GetSettingsSaveData()
	{
		JSONObject data = new JSONObject();
		data.AddField("difficultyLevel", DifficultyLevel);
		data.AddField("muteSFX", MuteSFX);
		data.AddField("muteMusic", MuteMusic);
		data.AddField("tenIsHighestRank", TenIsHighestRank);
		data.AddField("unitStyle", (int)UnitStyle);
		data.AddField("playedTutorial", PlayedTutorial);
		data.AddField("tipShownRepeatingMoves", TipShownRepeatingMoves);
		data.AddField("tipShownMarshelBeatSpy", TipShownMarshelBeatSpy);
		data.AddField("tipShownSpyBeatMarshel", TipShownSpyBeatMarshel);
		data.AddField("setupPieceType", (int)SetupPieceType);
		return data;
	}

	/// <summary>
	/// An empty save (nothing stored, or a reset) brings back the default settings.
	/// </summary>
	public void SetSettingsSaveData(JSONObject data)
	{
		if (data == null || data.IsNull)
		{
			SetDefaultSettings();
			return;
		}

		if (data.HasField("muteSFX")) MuteSFX = data["muteSFX"].b;
		if (data.HasField("muteMusic")) MuteMusic = data["muteMusic"].b;
		if (data.HasField("tenIsHighestRank")) TenIsHighestRank = data["tenIsHighestRank"].b;
		if (data.HasField("unitStyle")) UnitStyle = (UnitStyles)(int)data["unitStyle"].n;
		if (data.HasField("playedTutorial")) PlayedTutorial = data["playedTutorial"].b;
		if (data.HasField("tipShownRepeatingMoves")) TipShownRepeatingMoves = data["tipShownRepeatingMoves"].b;
		if (data.HasField("tipShownMarshelBeatSpy")) TipShownMarshelBeatSpy = data["tipShownMarshelBeatSpy"].b;
		if (data.HasField("tipShownSpyBeatMarshel")) TipShownSpyBeatMarshel = data["tipShownSpyBeatMarshel"].b;
		if (data.HasField("setupPieceType")) SetupPieceType = (SetupPieceTypes)(int)data["setupPieceType"].n;
		if (data.HasField("difficultyLevel")) DifficultyLevel = (int)data["difficultyLevel"].n;
	}

	#endregion

	#region Battle save

	/// <summary>
	/// The running battle for the given level slot, or null when no battle is running (the setup
	/// is still being made, or the level has ended), so nothing is written.
	/// </summary>
	public JSONObject GetBattleLevelSaveData(string key)
	{
		if (!_battleRunning)
		{
			return null;
		}

		List<UnitInfoObject> units1 = StrategoAPI.Instance.GetUnits(GameConstants.PLAYER_1_ID);
		List<UnitInfoObject> units2 = StrategoAPI.Instance.GetUnits(GameConstants.PLAYER_2_ID);
		if (units1 == null || units2 == null || units1.Count == 0 || units2.Count == 0)
		{
			return null;
		}

		JSONObject data = new JSONObject();
		data.AddField("units1", UnitsToJson(units1));
		data.AddField("units2", UnitsToJson(units2));
		data.AddField("turnPlayerId", TurnPlayerId);
		data.AddField("humanPlayerId", HumanPlayerId);
		data.AddField("player1", (int)Player1);
		data.AddField("player2", (int)Player2);
		data.AddField("levelTime", LevelTime);
		data.AddField("levelTotalMoves", LevelTotalMoves);
		data.AddField("levelUnitsCaptured", LevelUnitsCaptured);
		data.AddField("levelBombsDefused", LevelBombsDefused);
		data.AddField("levelHighestRankKilled", LevelHighestRankKilled);
		data.AddField("terrainType", TerrainType);
		data.AddField("obstacle", (int)Obstacle);
		data.AddField("unitAmount", (int)UnitAmount);
		data.AddField("setupIdPlayer1", SetupIdPlayer1);
		data.AddField("setupIdPlayer2", SetupIdPlayer2);
		data.AddField("battleFormationType", BattleFormationType);
		return data;
	}

	/// <summary>
	/// Restores a saved battle so the level manager resumes it from SavedBattleUnitSetupPlayer1/2.
	/// An empty save clears everything through ResetValues.
	/// </summary>
	public void SetBattleLevelSaveData(JSONObject data, string key)
	{
		if (data == null || data.IsNull || !data.HasField("units1") || !data.HasField("units2"))
		{
			ResetValues();
			return;
		}

		ListenToBattle();
		_battleRunning = false;

		SavedBattleUnitSetupPlayer1 = UnitsFromJson(data["units1"]);
		SavedBattleUnitSetupPlayer2 = UnitsFromJson(data["units2"]);

		TurnPlayerId = GetInt(data, "turnPlayerId", GameConstants.PLAYER_1_ID);
		HumanPlayerId = GetInt(data, "humanPlayerId", HumanPlayerId);
		Player1 = (PlayerTypes)GetInt(data, "player1", (int)Player1);
		Player2 = (PlayerTypes)GetInt(data, "player2", (int)Player2);
		LevelTime = data.HasField("levelTime") ? data["levelTime"].n : 0f;
		LevelTotalMoves = GetInt(data, "levelTotalMoves", 0);
		LevelUnitsCaptured = GetInt(data, "levelUnitsCaptured", 0);
		LevelBombsDefused = GetInt(data, "levelBombsDefused", 0);
		LevelHighestRankKilled = GetInt(data, "levelHighestRankKilled", -1);
		TerrainType = GetString(data, "terrainType", TerrainType);
		Obstacle = (ObstacleTypes)GetInt(data, "obstacle", (int)Obstacle);
		UnitAmount = (UnitAmounts)GetInt(data, "unitAmount", (int)UnitAmount);
		SetupIdPlayer1 = GetString(data, "setupIdPlayer1", SetupIdPlayer1);
		SetupIdPlayer2 = GetString(data, "setupIdPlayer2", SetupIdPlayer2);
		BattleFormationType = GetString(data, "battleFormationType", BattleFormationType);
	}

	/// <summary>
	/// The list is kept as an object whose fields are the indexes "0", "1"...; probs, when known,
	/// as one text of twelve round-trip numbers.
	/// </summary>
	private JSONObject UnitsToJson(List<UnitInfoObject> units)
	{
		JSONObject list = new JSONObject();
		for (int i = 0; i < units.Count; i++)
		{
			UnitInfoObject unit = units[i];
			JSONObject item = new JSONObject();
			item.AddField("unitId", unit.unitId);
			item.AddField("rank", unit.rank);
			item.AddField("x", unit.x);
			item.AddField("y", unit.y);
			item.AddField("playerId", unit.playerId);
			if (unit.probs != null)
			{
				string[] probs = new string[unit.probs.Length];
				for (int p = 0; p < probs.Length; p++)
				{
					probs[p] = unit.probs[p].ToString("R", CultureInfo.InvariantCulture);
				}
				item.AddField("probs", string.Join(";", probs));
			}
			list.AddField(i.ToString(), item);
		}
		return list;
	}

	private List<UnitInfoObject> UnitsFromJson(JSONObject list)
	{
		List<UnitInfoObject> units = new List<UnitInfoObject>();
		for (int i = 0; i < list.Count; i++)
		{
			JSONObject item = list.list[i];
			double[] probs = null;
			if (item.HasField("probs"))
			{
				string[] parts = item["probs"].str.Split(';');
				probs = new double[parts.Length];
				for (int p = 0; p < parts.Length; p++)
				{
					probs[p] = double.Parse(parts[p], CultureInfo.InvariantCulture);
				}
			}
			units.Add(new UnitInfoObject((int)item["unitId"].n, (int)item["rank"].n, (int)item["x"].n, (int)item["y"].n, (int)item["playerId"].n, probs));
		}
		return units;
	}

	private int GetInt(JSONObject data, string field, int fallback)
	{
		return data.HasField(field) ? (int)data[field].n : fallback;
	}

	private string GetString(JSONObject data, string field, string fallback)
	{
		return data.HasField(field) ? data[field].str : fallback;
	}

	/// <summary>
	/// StrategoAPI tells when a board is set up and when its level ends; the level managers load
	/// their data (and so reach this) before they ask for a board.
	/// </summary>
	private void ListenToBattle()
	{
		if (_listeningToBattle || StrategoAPI.Instance == null)
		{
			return;
		}
		_listeningToBattle = true;
		StrategoAPI.Instance.OnInitBoard += OnBattleStarted;
		StrategoAPI.Instance.OnLevelEnd += OnBattleEnded;
	}

	private void OnBattleStarted(bool success, List<UnitInfoObject> unitInfoListPlayer1, List<UnitInfoObject> unitInfoListPlayer2)
	{
		_battleRunning = success;
	}

	private void OnBattleEnded(string result)
	{
		_battleRunning = false;
	}

	#endregion
}
