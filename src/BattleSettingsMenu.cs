using UnityEngine;

/// <summary>
/// Battle settings: terrain, obstacle layout and random or manual setup, kept in GameModel. The
/// battle button loads the level built from them, e.g. "GRASS_Level_3_0" for grass and obstacle 3.
/// </summary>
public class BattleSettingsMenu : MenuBase
{
	public delegate void LoadLevelDelegate(string levelName, bool save);
	public LoadLevelDelegate OnLoadLevel;

	/// <summary>
	/// Toggle ids 0, 1, 2 are the terrains in _terrainTypes.
	/// </summary>
	public ToggleHandler terrainToggle;

	/// <summary>
	/// Toggle ids are SetupPieceTypes values: 0 random, 1 manual.
	/// </summary>
	public ToggleHandler setupToggle;

	/// <summary>
	/// Carousel of the seven ObstacleTypes; item ids are the obstacle numbers.
	/// </summary>
	public ScrollItemContent obstacleScroll;

	private string[] _terrainTypes = new string[] { "GRASS", "DESERT", "SNOW" };

	void Awake()
	{
		terrainToggle.OnToggleClicked += SelectTerrain;
		setupToggle.OnToggleClicked += SelectSetupType;
		obstacleScroll.OnScrollItemClicked += SelectObstacle;
	}

	void OnDestroy()
	{
		terrainToggle.OnToggleClicked -= SelectTerrain;
		setupToggle.OnToggleClicked -= SelectSetupType;
		obstacleScroll.OnScrollItemClicked -= SelectObstacle;
	}

	/// <summary>
	/// Opens first, so the toggles have woken before they are set to the current choice.
	/// </summary>
	public void Show()
	{
		Open();

		int terrainId = System.Array.IndexOf(_terrainTypes, GameModel.Instance.TerrainType);
		if (terrainId < 0)
		{
			terrainId = 0;
		}
		terrainToggle.SelectToggle(terrainId);
		setupToggle.SelectToggle((int)GameModel.Instance.SetupPieceType);
		obstacleScroll.SelectItemOnPress((int)GameModel.Instance.Obstacle);
	}

	void SelectTerrain(int toggleId)
	{
		GameModel.Instance.TerrainType = _terrainTypes[toggleId];
	}

	void SelectSetupType(int toggleId)
	{
		GameModel.Instance.SetupPieceType = (SetupPieceTypes)toggleId;
	}

	void SelectObstacle(int itemId)
	{
		GameModel.Instance.Obstacle = (ObstacleTypes)itemId;
	}

	/// <summary>
	/// A battle is the human as player 1 against the computer.
	/// </summary>
	public void BattleClicked()
	{
		GameModel.Instance.HumanPlayerId = GameConstants.PLAYER_1_ID;
		GameModel.Instance.Player1 = PlayerTypes.HUMAN;
		GameModel.Instance.Player2 = PlayerTypes.AI;

		string levelName = GameModel.Instance.TerrainType + "_Level_" + (int)GameModel.Instance.Obstacle + "_0";

		Close();
		if (OnLoadLevel != null)
		{
			OnLoadLevel(levelName, true);
		}
	}
}
