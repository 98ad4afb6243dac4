using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The host's part: runs the engine stand-in's frames, puts a GameBuilder into every scene it
/// opens, and turns the commands read from standard input into clicks, taps, keys and app events.
/// </summary>
public static class Program
{
	const float FrameTime = 1f / 30f;

	// Frames run after each command so the game reacts to it.
	const int SettleFrames = 6;

	public static int Main(string[] args)
	{
		string prefs = "prefs.json";
		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
				case "--prefs": prefs = args[++i]; break;
				case "--seed": UnityEngine.Random.InitState(int.Parse(args[++i])); break;
				case "--language": GameBuilder.Language = (LanguageTypes)Enum.Parse(typeof(LanguageTypes), args[++i], true); break;
				case "--debug": EngineHost.IsDebugBuild = true; break;
				case "--log": EngineHost.LogEnabled = true; break;
				// As a player who declined the platform's sign-in: its achievement service answers nothing.
				case "--signed-out": SocialPlatform.IsSignedIn = false; break;
				default:
					Console.Error.WriteLine("usage: Example [--prefs FILE] [--seed N] [--language English|Dutch] [--debug] [--log] [--signed-out]");
					return 2;
			}
		}

		EngineHost.PrefsFile = Path.GetFullPath(prefs);
		EngineHost.SceneLoader = scene => new GameObject("GameBuilder").AddComponent<GameBuilder>();
		Application.LoadLevelAsync("MainMenu");
		Run(1 + SettleFrames);

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				continue;
			}
			if (words[0] == "quit")
			{
				break;
			}
			try
			{
				Command(words);
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.Message);
			}
		}

		Close();
		return 0;
	}

	static void Command(string[] w)
	{
		switch (w[0])
		{
			case "click": Click(w); break;
			case "tap": Tap(int.Parse(w[1]), int.Parse(w[2])); break;
			case "key": EngineHost.PressKey(w[1]); Run(1 + SettleFrames); break;
			// Held until changed, as an arrow key held down.
			case "axis": EngineHost.SetAxis(w[1], Mathf.Clamp(float.Parse(w[2], CultureInfo.InvariantCulture), -1f, 1f)); Run(SettleFrames); break;
			case "wait": Run((int)Math.Ceiling(float.Parse(w[1], CultureInfo.InvariantCulture) / FrameTime)); break;
			case "load": Load(w[1]); break;
			case "pause": EngineHost.SendFocus(false); EngineHost.SendPause(true); break;
			case "resume": EngineHost.SendPause(false); EngineHost.SendFocus(true); Run(SettleFrames); break;
			case "resize": EngineHost.SetScreenSize(int.Parse(w[1]), int.Parse(w[2])); Run(SettleFrames); break;
			case "show": Show(); break;
			default: Console.WriteLine("unknown command: " + w[0]); break;
		}
	}

	static void Run(int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			EngineHost.Frame(FrameTime);
		}
	}

	// Only the scenes that nothing in the game opens; the others are reached by playing.
	static void Load(string scene)
	{
		if (scene != "AIBattle" && scene != "GA_Example")
		{
			Console.WriteLine("load opens AIBattle or GA_Example only");
			return;
		}
		Application.LoadLevelAsync(scene);
		Run(1 + SettleFrames);
	}

	// click NAME: a finger on the active UI object NAME, or Parent/Child where a name is not unique.
	static void Click(string[] w)
	{
		string[] path = w[1].Split('/');
		foreach (Transform t in Object.FindObjectsOfType<Transform>())
		{
			if (Matches(t, path) && EngineHost.Click(t.gameObject))
			{
				Run(SettleFrames);
				return;
			}
		}
		Console.WriteLine("no button " + w[1]);
	}

	// The object's name, and its parents' names before it, are the path's (an instantiated menu
	// is "Name(Clone)").
	static bool Matches(Transform t, string[] path)
	{
		for (int i = path.Length - 1; i >= 0; i--, t = t.parent)
		{
			if (t == null || t.name.Replace("(Clone)", "") != path[i])
			{
				return false;
			}
		}
		return true;
	}

	// tap X Y: presses and releases the mouse over board square X,Y.
	static void Tap(int x, int y)
	{
		foreach (TileScript tile in Object.FindObjectsOfType<TileScript>())
		{
			if (tile.gridX != x || tile.gridY != y)
			{
				continue;
			}
			// The stand-in's camera maps screen pixels to world units around the screen's centre.
			Vector3 world = tile.transform.position;
			Vector3 screen = new Vector3(world.x + Screen.width / 2f, world.y + Screen.height / 2f, 0f);
			EngineHost.SetMouse(screen, true, false);
			Run(1);
			EngineHost.SetMouse(screen, false, true);
			Run(1 + SettleFrames);
			return;
		}
		Console.WriteLine("no square " + x + " " + y);
	}

	// The open menus' texts and buttons, the buttons outside menus, the texts outside menus, the
	// campaign map, the analytics example, with a debug build the ProbBoard, then the board from
	// row 9 down to row 0.
	static void Show()
	{
		foreach (MenuBase menu in Object.FindObjectsOfType<MenuBase>())
		{
			StringBuilder texts = new StringBuilder();
			foreach (Text text in menu.GetComponentsInChildren<Text>())
			{
				if (!string.IsNullOrEmpty(text.text))
				{
					texts.Append(texts.Length > 0 ? " | " : "").Append(text.text.Replace("\n", " "));
				}
			}
			Console.WriteLine("[" + menu.name.Replace("(Clone)", "") + "] " + texts);
			Console.WriteLine("  buttons:" + Buttons(menu.GetComponentsInChildren<Selectable>()));
		}
		string others = Buttons(Array.FindAll(Object.FindObjectsOfType<Selectable>(), b => !InMenu(b.transform)));
		if (others.Length > 0)
		{
			Console.WriteLine("[buttons]" + others);
		}
		ShowTexts();
		ShowMap();
		ShowExample();
		ShowProbBoard();

		BoardManager board = Object.FindObjectOfType<BoardManager>();
		if (board == null)
		{
			return;
		}
		string[,] squares = new string[StrategoBoard.SIZE, StrategoBoard.SIZE];
		foreach (TileScript tile in board.GetComponentsInChildren<TileScript>(true))
		{
			squares[tile.gridX, tile.gridY] = tile.Blocked ? "~" : ".";
		}
		foreach (UnitScript unit in board.GetComponentsInChildren<UnitScript>())
		{
			bool seen = unit.infoObject.playerId == GameModel.Instance.HumanPlayerId ||
				unit.transform.FindChild("unit_spine").GetComponent<Renderer>().enabled;
			squares[unit.infoObject.x, unit.infoObject.y] = seen ? unit.infoObject.rank.ToString() : "?";
		}
		PrintGrid(squares, 3);
	}

	// The names of those a finger can press: enabled and interactable.
	static string Buttons(Selectable[] selectables)
	{
		StringBuilder names = new StringBuilder();
		foreach (Selectable b in selectables)
		{
			if (b.enabled && b.interactable)
			{
				names.Append(' ').Append(b.name);
			}
		}
		return names.ToString();
	}

	static bool InMenu(Transform t)
	{
		for (; t != null; t = t.parent)
		{
			if (t.GetComponent<MenuBase>() != null)
			{
				return true;
			}
		}
		return false;
	}

	// The shown texts outside menus by the root they are under, e.g. the credits and PlanDebug;
	// a text faded out (colour alpha 0) is not shown, and those on the board and the ProbBoard
	// are in their grids.
	static void ShowTexts()
	{
		List<string> roots = new List<string>();
		Dictionary<string, StringBuilder> texts = new Dictionary<string, StringBuilder>();
		foreach (Text text in Object.FindObjectsOfType<Text>())
		{
			if (!text.enabled || string.IsNullOrEmpty(text.text) || text.color.a <= 0f)
			{
				continue;
			}
			Transform root = text.transform;
			bool elsewhere = false;
			for (Transform t = text.transform; t != null; t = t.parent)
			{
				elsewhere |= t.GetComponent<MenuBase>() != null || t.GetComponent<BoardManager>() != null || t.GetComponent<ProbBoard>() != null;
				root = t;
			}
			if (elsewhere)
			{
				continue;
			}
			if (!texts.ContainsKey(root.name))
			{
				roots.Add(root.name);
				texts[root.name] = new StringBuilder();
			}
			StringBuilder line = texts[root.name];
			line.Append(line.Length > 0 ? " | " : "").Append(text.text.Replace("\n", " "));
		}
		foreach (string root in roots)
		{
			Console.WriteLine("[" + root + "] " + texts[root]);
		}
	}

	// While the campaign map is shown: each level button as its images show it, and the flag.
	static void ShowMap()
	{
		CampaignLevelButton[] buttons = Object.FindObjectsOfType<CampaignLevelButton>();
		if (buttons.Length == 0)
		{
			return;
		}
		Array.Sort(buttons, (a, b) => int.Parse(a.name).CompareTo(int.Parse(b.name)));
		List<string> levels = new List<string>();
		foreach (CampaignLevelButton button in buttons)
		{
			string state = Shows(button, "ImageBrown") ? "locked" : Shows(button, "ImageRed") ? "completed" : Shows(button, "ImageBlue") ? "open" : "-";
			levels.Add(button.name + " " + state + (Shows(button, "Flag") ? " flag" : ""));
		}
		Console.WriteLine("[CampaignMap] " + string.Join(" | ", levels));
	}

	static bool Shows(Component parent, string child)
	{
		Transform t = parent.transform.FindChild(child);
		return t != null && t.gameObject.activeInHierarchy;
	}

	// The analytics SDK's example: where the ball and the paddle are.
	static void ShowExample()
	{
		GA_ExampleController paddle = Object.FindObjectOfType<GA_ExampleController>();
		if (paddle == null)
		{
			return;
		}
		GA_ExampleBall ball = Object.FindObjectOfType<GA_ExampleBall>();
		Console.WriteLine("[GA_Example] Ball " + (ball == null ? "gone" : ball.transform.position.ToString()) + " | Paddle " + paddle.transform.position);
	}

	// With a debug build: the player's belief, in percent, of each enemy piece's rank that the
	// ProbBoard shows, row 9 on top; "." where it shows none.
	static void ShowProbBoard()
	{
		ProbBoard probBoard = Object.FindObjectOfType<ProbBoard>();
		if (probBoard == null)
		{
			return;
		}
		string[,] squares = new string[StrategoBoard.SIZE, StrategoBoard.SIZE];
		foreach (ProbSquare square in probBoard.GetComponentsInChildren<ProbSquare>())
		{
			squares[square.x, square.y] = square.text.gameObject.activeInHierarchy ? square.text.text : ".";
		}
		Console.WriteLine("[ProbBoard]");
		PrintGrid(squares, 4);
	}

	// A 10 by 10 grid laid out as the board, row 9 on top, each square the given width wide.
	static void PrintGrid(string[,] squares, int width)
	{
		for (int y = 9; y >= 0; y--)
		{
			StringBuilder row = new StringBuilder(y + " ");
			for (int x = 0; x < StrategoBoard.SIZE; x++)
			{
				row.Append((squares[x, y] ?? " ").PadLeft(width));
			}
			Console.WriteLine(row);
		}
		StringBuilder columns = new StringBuilder("  ");
		for (int x = 0; x < StrategoBoard.SIZE; x++)
		{
			columns.Append(x.ToString().PadLeft(width));
		}
		Console.WriteLine(columns);
	}

	// The app leaves the foreground and closes: it saves, then every object is destroyed.
	static void Close()
	{
		EngineHost.SendFocus(false);
		EngineHost.SendPause(true);
		Transform[] all = Object.FindObjectsOfType<Transform>();
		for (int i = all.Length - 1; i >= 0; i--)
		{
			if (all[i].parent == null)
			{
				Object.Destroy(all[i].gameObject);
			}
		}
		EngineHost.Frame(0f);
	}
}
