using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// The game's start, as the engine's scenes are not written: the host puts one into every scene it
/// opens. The first one makes the singletons that last the whole run; each one then builds what
/// its scene (Application.loadedLevelName) holds. Every root is built inactive and woken, in the
/// order made, once all fields are set.
/// </summary>
public class GameBuilder : MonoBehaviour
{
	/// <summary>
	/// The language LanguageManager starts with; the host may set it before the first scene.
	/// </summary>
	public static LanguageTypes Language = LanguageTypes.English;

	/// <summary>
	/// Tile pitch in world units. ProbBoard.GridPosToScreenPos repeats 1.15 and 1.63, so change
	/// both together.
	/// </summary>
	private const float TILE_WIDTH = 1.15f;
	private const float TILE_HEIGHT = 1.63f;

	/// <summary>
	/// Static, so it survives scene loads; BuildGame runs once per run.
	/// </summary>
	private static bool created = false;

	private List<GameObject> _roots = new List<GameObject>();

	void Awake()
	{
		if (!created)
		{
			created = true;
			BuildGame();
		}

		// Roots are only activated after this returns. No scene component's Awake can therefore
		// see an unset field.
		BuildScene(Application.loadedLevelName);

		for (int i = 0; i < _roots.Count; i++)
		{
			_roots[i].SetActive(true);
		}
	}

	private void BuildGame()
	{
		GameObject game = new GameObject("Game");
		// Kept inactive while components are added, so none wakes before the level lists and
		// language are set. SetActive(true) then wakes them in the order added.
		game.SetActive(false);
		DontDestroyOnLoad(game);

		game.AddComponent<GameModel>();
		game.AddComponent<EventManager>();
		game.AddComponent<SoundEngine>();
		game.AddComponent<ResourcePool>();
		game.AddComponent<StrategoAPI>();

		CampaignModel campaignModel = game.AddComponent<CampaignModel>();
		// SaveAndLoad's Awake loads into these lists, so they must exist first. The counts 10 and
		// 15 must match BuildCampaign and CampaignStoryList.
		campaignModel.campaignLevelStates = NewLevelStates(10);
		campaignModel.campaign_1_LevelStates = NewLevelStates(15);

		game.AddComponent<AchManager>().AchInfoObjects = NewAchievements(game.transform);
		game.AddComponent<LanguageManager>().m_LanguageType = Language;
		game.AddComponent<AppManager>();
		game.AddComponent<ResizeManager>();
		game.AddComponent<GoogleAnalyticsManager>();
		// Its Awake loads every save into the models above.
		game.AddComponent<SaveAndLoad>();

		game.SetActive(true);

		// Called after activation, because both Instances are only set in Awake.
		LanguageManager.Instance.SetLanguage(LanguageManager.Instance.m_LanguageType);
		CampaignModel.Instance.Init();
	}

	private List<CampaignLevelState> NewLevelStates(int amount)
	{
		List<CampaignLevelState> states = new List<CampaignLevelState>();
		for (int i = 0; i < amount; i++)
		{
			states.Add(new CampaignLevelState());
		}
		return states;
	}

	/// <summary>
	/// One entry per AchType. Counts that AchManager passes as running totals (per level, per
	/// piece, the steps) complete on their own value, so they keep no progress.
	/// </summary>
	private List<AchInfoObject> NewAchievements(Transform icons)
	{
		UnitSetupConfig setups = new UnitSetupConfig();
		List<AchInfoObject> list = new List<AchInfoObject>();

		foreach (AchType type in System.Enum.GetValues(typeof(AchType)))
		{
			if (type == AchType.UNDEFINED)
			{
				continue;
			}

			AchInfoObject ach = new AchInfoObject();
			ach.id = type.ToString();
			ach.gid = ach.id;
			ach.achievementType = type;
			// Types not listed in the switch complete at 1.
			ach.targetAmount = 1;
			// The icon's art is a blank placeholder.
			ach.icon = Add<SpriteRenderer>("Icon_" + ach.id, icons);
			ach.icon.sprite = new Sprite();

			switch (type)
			{
				case AchType.BATTLES_WON: ach.targetAmount = 10; break;
				case AchType.BOMBS_DEFUSED: ach.targetAmount = 25; break;
				case AchType.CAMP_LEVEL_PLAYED: ach.targetAmount = 10; break;
				case AchType.UNITS_KILLED_BY_MARSHAL: ach.targetAmount = 5; ach.noProgress = true; break;
				case AchType.BOMBS_DEFUSED_BY_SAME_MINER: ach.targetAmount = 3; ach.noProgress = true; break;
				case AchType.UNITS_KILLED_BY_SAME_BOMB: ach.targetAmount = 3; ach.noProgress = true; break;
				case AchType.BOMBS_DEFUSED_PER_LEVEL: ach.targetAmount = 3; ach.noProgress = true; break;
				case AchType.STEPS_TO_CAPTURE_THE_FLAG: ach.targetAmount = -30; ach.noProgress = true; break;
			}

			// CAMP_LEVEL_<n>_REMAINING: win level n with at least half of its army left.
			if (ach.id.EndsWith("_REMAINING"))
			{
				// "CAMP_LEVEL_3_REMAINING" splits into CAMP, LEVEL, 3, REMAINING, so it reads
				// setup "campaign_red_3". A setup with 40 rows gives a target of 20, and 39 rows
				// give 19.
				ach.targetAmount = setups.GetUnitSetup("campaign_red_" + ach.id.Split('_')[2]).GetLength(0) / 2;
				ach.noProgress = true;
			}

			list.Add(ach);
		}
		return list;
	}

	private void BuildScene(string scene)
	{
		// "Campaign_1_4" gives three parts: campaign 1, level 4. A non-numeric part makes
		// int.Parse throw.
		string[] parts = scene.Split('_');

		if (scene == "MainMenu")
		{
			BuildMainMenu();
		}
		else if (scene == "Credits" || scene == "Credits_1")
		{
			BuildCredits(scene);
		}
		else if (scene == "GA_Example")
		{
			BuildAnalyticsExample();
		}
		else if (scene == "Tutorial_0")
		{
			// The tutorial board has neither lake.
			BuildLevel(false, false).IsTutorial = true;
			Root("TutorialManager").AddComponent<TutorialManager>();
		}
		else if (scene == "AIBattle")
		{
			BuildLevel(true, true);
			Root("AIBattleManager").AddComponent<AIBattleManager>();
		}
		else if (parts.Length == 3 && parts[0] == "Campaign")
		{
			BuildCampaign(int.Parse(parts[1]), int.Parse(parts[2]));
		}
		else if (parts.Length == 3 && parts[1] == "QuickBattleLevel")
		{
			BuildLevel(true, true);
			Root("QuickBattleManager").AddComponent<QuickBattleManager>();
		}
		else if (parts.Length == 4 && parts[1] == "Level")
		{
			BuildLevel(true, true);
			Root("LevelManager").AddComponent<LevelManager>();
		}
		else
		{
			Debug.LogError("GameBuilder: no scene " + scene);
		}
	}

	private void BuildMainMenu()
	{
		BuildCamera();
		InterfaceManager interfaceManager = BuildInterface();

		StartMenu startMenu = Add<StartMenu>("StartMenu", interfaceManager.menuHolder.transform);
		startMenu.menu = Child("Menu", startMenu.transform);
		Transform menu = startMenu.menu.transform;
		startMenu.logo = Add<Image>("Logo", menu);
		startMenu.flags = Add<Image>("Flags", menu);
		startMenu.subTitle = Add<Text>("SubTitle", menu);
		startMenu.campaignButton = Button("CampaignButton", menu, "CAMPAIGN", startMenu.CampaignClicked);
		startMenu.battleButton = Button("BattleButton", menu, "BATTLE", startMenu.BattleClicked);
		startMenu.quickBattleButton = Button("QuickBattleButton", menu, "QUICK_BATTLE", startMenu.QuickBattleClicked);
		startMenu.statisticsButton = Button("StatisticsButton", menu, "STATISTICS", startMenu.StatisticsClicked);
		startMenu.achievementsButton = Button("AchievementsButton", menu, "ACHIEVEMENTS", startMenu.AchievementsClicked);
		startMenu.settingsButton = Button("SettingsButton", menu, "OPTIONS", startMenu.SettingsClicked);
		startMenu.closeButton = Pressable("CloseButton", menu, startMenu.CloseClicked);

		DifficultyButton difficultyButton = Add<DifficultyButton>("DifficultyButton", menu);
		difficultyButton.star1 = Child("Star1", difficultyButton.transform).transform;
		difficultyButton.star2 = Child("Star2", difficultyButton.transform).transform;
		difficultyButton.star3 = Child("Star3", difficultyButton.transform).transform;
		startMenu.difficultyButton = difficultyButton.transform;

		startMenu.campaignUpsell = Add<CampaignUpsellScript>("CampaignUpsell", menu).gameObject;
		MainMenu mainMenu = Root("MainMenu").AddComponent<MainMenu>();
		mainMenu.startMenu = startMenu;
		// A private serialized field, which a scene would fill.
		typeof(StartMenu).GetField("UpsellMultiplayer", BindingFlags.NonPublic | BindingFlags.Instance)
			.SetValue(startMenu, Pressable("UpsellMultiplayer", menu, mainMenu.UpsellMultiplayerClicked).AddComponent<UITweenScript>());
	}

	/// <summary>
	/// A battle board with its interface; the manager is added last, as it starts the level in its
	/// Awake.
	/// </summary>
	private BoardManager BuildLevel(bool lakeLeft, bool lakeRight)
	{
		BuildCamera();
		BuildInterface();
		BoardManager boardManager = BuildBoard(lakeLeft, lakeRight);

		// The probability overlay and plan text are only built in debug builds.
		if (Debug.isDebugBuild)
		{
			GameObject probBoard = Root("ProbBoard");
			probBoard.transform.localPosition = new Vector3(-4.5f * TILE_WIDTH, -4.5f * TILE_HEIGHT, 50f);
			probBoard.AddComponent<ProbBoard>().unit = ProbBoard.unitEnum.MARSHAL;

			GameObject planDebug = Root("PlanDebug");
			planDebug.AddComponent<Text>();
			planDebug.AddComponent<PlanDebug>();
		}
		return boardManager;
	}

	/// <summary>
	/// The map of campaign c over its board; a lake is left out where one of the level's armies
	/// stands on it.
	/// </summary>
	private void BuildCampaign(int campaignId, int level)
	{
		// Campaign 0 has no suffix: level 4 reads "campaign_red_4", while campaign 1 reads
		// "campaign_red_4_1".
		string suffix = campaignId == 0 ? "" : "_" + campaignId;
		bool lakeLeft = true;
		bool lakeRight = true;
		foreach (UnitInfoObject unit in UnitSetupGenerator.Instance.GetDefinedSetup("campaign_red_" + level + suffix, GameConstants.PLAYER_1_ID))
		{
			lakeLeft &= !IsLake(unit.x, unit.y, 2);
			lakeRight &= !IsLake(unit.x, unit.y, 6);
		}
		// Player 2's army is written from its own side of the board.
		foreach (UnitInfoObject unit in UnitSetupGenerator.Instance.GetDefinedSetup("campaign_blue_" + level + suffix, GameConstants.PLAYER_2_ID))
		{
			// A blue unit written at y 0 lands on board row 9.
			lakeLeft &= !IsLake(unit.x, 9 - unit.y, 2);
			lakeRight &= !IsLake(unit.x, 9 - unit.y, 6);
		}

		BuildLevel(lakeLeft, lakeRight);

		// Must match the list sizes made in BuildGame.
		int levels = campaignId == 0 ? 10 : 15;
		GameObject mapObject = Root("CampaignMap");
		ScrollRect scrollRect = mapObject.AddComponent<ScrollRect>();
		CampaignMap map = mapObject.AddComponent<CampaignMap>();
		map.mapContent = Child("MapContent", mapObject.transform).AddComponent<RectTransform>();
		((RectTransform)map.mapContent).sizeDelta = new Vector2(3000f, 2000f);
		scrollRect.content = (RectTransform)map.mapContent;
		// Shown by the manager when the map is asked for, not while a level is played.
		map.mapContent.gameObject.SetActive(false);
		map.overlay = Add<Image>("Overlay", mapObject.transform);
		map.overlay.gameObject.SetActive(false);

		map.levelButtons = new List<CampaignLevelButton>();
		map.lineList = new List<CampaignLine>();
		for (int i = 0; i < levels; i++)
		{
			CampaignLevelButton button = Add<CampaignLevelButton>(i.ToString(), map.mapContent);
			// Buttons span x -1200..1200 and alternate between y -300 and 300. With 10 levels the
			// step is 2400 / 9, about 266.7.
			button.transform.localPosition = new Vector3(-1200f + i * 2400f / (levels - 1), i % 2 == 0 ? -300f : 300f, 0f);
			Add<Image>("ImageRed", button.transform);
			Add<Image>("ImageBrown", button.transform);
			Add<Image>("ImageBlue", button.transform);
			Add<Image>("Flag", button.transform);
			map.levelButtons.Add(button);

			// Line i joins level i to level i + 1.
			if (i > 0)
			{
				CampaignLine line = Add<CampaignLine>("Line" + (i - 1), map.mapContent);
				line.lines = new List<Image>();
				line.lines.Add(Add<Image>("Image", line.transform));
				map.lineList.Add(line);
			}
		}

		// Made after the map, so its root wakes after the map's root and before CampaignManager's.
		StoryManager storyManager = Root("StoryManager").AddComponent<StoryManager>();

		CampaignManager campaignManager = Root("CampaignManager").AddComponent<CampaignManager>();
		campaignManager.campaignId = campaignId;
		campaignManager._campaignMap = map;
		campaignManager._storyManager = storyManager;
	}

	/// <summary>
	/// The two lakes are the 2x2 squares at x 2..3 and 6..7, rows 4 and 5.
	/// </summary>
	private bool IsLake(int x, int y, int lakeX)
	{
		// With lakeX 2, (3, 5) is lake and (4, 5) is not.
		return (x == lakeX || x == lakeX + 1) && (y == 4 || y == 5);
	}

	private void BuildCredits(string scene)
	{
		BuildCamera();
		BuildInterface();

		CreditsScript credits = Root("Credits").AddComponent<CreditsScript>();
		// Scene "Credits_1" plays track "Credits_1"; the other credits scene plays "Credits".
		credits.audioName = scene == "Credits_1" ? "Credits_1" : "Credits";
		credits.textHolder = Child("TextHolder", credits.transform);
		Label(credits.textHolder.transform, "CREDITS");
		credits.ThankYouForPlayingText = Label(credits.transform, "THANK_YOU_FOR_PLAYING");
		// It fades in once the credits have rolled.
		credits.ThankYouForPlayingText.color = new Color(1f, 1f, 1f, 0f);
	}

	/// <summary>
	/// The analytics SDK's example: a ball bounces between the walls and the paddle the Horizontal
	/// axis steers; past the paddle it falls on the floor, which ends the round the score keeper times.
	/// </summary>
	private void BuildAnalyticsExample()
	{
		BuildCamera();
		Root("HighScore").AddComponent<GA_ExampleHighScore>();

		GameObject ball = Body("Ball", new Vector3(0f, 4f, 0f), new Vector3(0.5f, 0.5f, 0.5f));
		ball.AddComponent<Rigidbody>();
		ball.AddComponent<GA_ExampleBall>();

		GameObject paddle = Body("Paddle", new Vector3(0f, -3f, 0f), new Vector3(2f, 0.3f, 1f));
		paddle.AddComponent<Rigidbody>();
		paddle.AddComponent<GA_ExampleController>();

		GameObject floor = Body("Floor", new Vector3(0f, -5f, 0f), new Vector3(20f, 1f, 1f));
		floor.AddComponent<Renderer>();
		floor.AddComponent<GA_ExampleFloor>();

		Body("Ceiling", new Vector3(0f, 6f, 0f), new Vector3(20f, 1f, 1f));
		Body("WallLeft", new Vector3(-6f, 0f, 0f), new Vector3(1f, 12f, 1f));
		Body("WallRight", new Vector3(6f, 0f, 0f), new Vector3(1f, 12f, 1f));
	}

	private GameObject Body(string name, Vector3 position, Vector3 size)
	{
		GameObject body = Root(name);
		body.transform.localPosition = position;
		body.AddComponent<BoxCollider>().size = size;
		return body;
	}

	private void BuildCamera()
	{
		Root("Main Camera").AddComponent<Camera>();
	}

	private InterfaceManager BuildInterface()
	{
		InterfaceManager interfaceManager = Root("InterfaceManager").AddComponent<InterfaceManager>();
		Transform parent = interfaceManager.transform;
		interfaceManager.menuHolder = Child("MenuHolder", parent);
		interfaceManager.graveyardButton = Pressable("GraveyardButton", parent, interfaceManager.ShowGaveyardMenu);
		interfaceManager.pauseButton = Pressable("PauseButton", parent, interfaceManager.ShowPauseMenu);
		interfaceManager.mainMenuButton = Pressable("MainMenuButton", parent, interfaceManager.MainMenuClicked);
		interfaceManager.quitButton = Pressable("QuitButton", parent, interfaceManager.QuitButtonClicked);

		interfaceManager.loader = Add<Loader>("Loader", parent);
		interfaceManager.loader.icon = Add<Image>("Icon", interfaceManager.loader.transform);
		interfaceManager.loader.gameObject.SetActive(false);
		return interfaceManager;
	}

	/// <summary>
	/// Ten by ten tiles laid out as BoardManager.OrganizeLevel reads them.
	/// </summary>
	private BoardManager BuildBoard(bool lakeLeft, bool lakeRight)
	{
		BoardManager boardManager = Root("BoardManager").AddComponent<BoardManager>();
		for (int y = 0; y < 10; y++)
		{
			for (int x = 0; x < 10; x++)
			{
				GameObject tile = Child("Tile_" + x + "_" + y, boardManager.transform);
				// Tile (2, 4) sits at (2.3, 6.52).
				tile.transform.localPosition = new Vector3(x * TILE_WIDTH, y * TILE_HEIGHT, 0f);
				TileScript tileScript = tile.AddComponent<TileScript>();
				tile.AddComponent<GridScript>();
				tile.AddComponent<BoxCollider2D>().size = new Vector2(TILE_WIDTH, TILE_HEIGHT);
				// Lake squares are blocked only for a lake the level keeps.
				tileScript.Blocked = (lakeLeft && IsLake(x, y, 2)) || (lakeRight && IsLake(x, y, 6));
				tileScript.tileImage0 = Sprite("TileImage0", tile.transform);
				tileScript.tileImage1 = Sprite("TileImage1", tile.transform);
				tileScript.Highlight = Sprite("Highlight", tile.transform);
				tileScript.TouchHighlight = Sprite("TouchHighlight", tile.transform);
				tileScript.darkOverlay = Sprite("DarkOverlay", tile.transform);
				tileScript.darkOverlay.SetActive(false);
			}
		}
		return boardManager;
	}

	/// <summary>
	/// A scene root, inactive until the whole scene is built.
	/// </summary>
	private GameObject Root(string name)
	{
		GameObject root = new GameObject(name);
		root.SetActive(false);
		_roots.Add(root);
		return root;
	}

	private GameObject Child(string name, Transform parent)
	{
		GameObject child = new GameObject(name);
		// worldPositionStays false keeps the zero local position, so each child starts at its
		// parent's origin.
		child.transform.SetParent(parent, false);
		return child;
	}

	private T Add<T>(string name, Transform parent) where T : Component
	{
		return Child(name, parent).AddComponent<T>();
	}

	private GameObject Sprite(string name, Transform parent)
	{
		GameObject sprite = Child(name, parent);
		sprite.AddComponent<SpriteRenderer>();
		return sprite;
	}

	private Text Label(Transform parent, string key)
	{
		Text text = Add<Text>(key, parent);
		text.gameObject.AddComponent<MultiLanguageComponent>().key = key;
		return text;
	}

	private Image Button(string name, Transform parent, string key, UnityAction click)
	{
		Image image = Pressable(name, parent, click).AddComponent<Image>();
		Label(image.transform, key);
		return image;
	}

	/// <summary>
	/// A child with a Button whose click calls what a scene would wire to it.
	/// </summary>
	private GameObject Pressable(string name, Transform parent, UnityAction click)
	{
		GameObject child = Child(name, parent);
		child.AddComponent<Button>().onClick.AddListener(click);
		return child;
	}
}
