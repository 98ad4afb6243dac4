using System;
using System.Globalization;
using System.IO;
using System.Reflection;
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
				default:
					Console.Error.WriteLine("usage: Example [--prefs FILE] [--seed N] [--language English|Dutch] [--debug] [--log]");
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

	static void Load(string scene)
	{
		Application.LoadLevelAsync(scene);
		Run(1 + SettleFrames);
		// Every scene GameBuilder knows has a camera.
		if (Camera.main == null)
		{
			Console.WriteLine("no scene " + scene);
		}
	}

	// click OBJECT METHOD [ARG...]: what a button does, a public method on a component of the object.
	static void Click(string[] w)
	{
		GameObject target = null;
		foreach (Transform t in Object.FindObjectsOfType<Transform>())
		{
			if (t.name == w[1] || t.name == w[1] + "(Clone)")
			{
				target = t.gameObject;
				break;
			}
		}
		if (target == null)
		{
			Console.WriteLine("no active object " + w[1]);
			return;
		}

		int given = w.Length - 3;
		foreach (Component c in target.GetComponents<Component>())
		{
			foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (m.Name != w[2] || ps.Length < given || (ps.Length > given && !ps[given].IsOptional))
				{
					continue;
				}
				object[] values = new object[ps.Length];
				for (int i = 0; i < ps.Length; i++)
				{
					values[i] = i < given ? Parse(w[3 + i], ps[i].ParameterType) : ps[i].DefaultValue;
				}
				try
				{
					m.Invoke(c, values);
				}
				catch (TargetInvocationException e)
				{
					Console.WriteLine("error: " + e.InnerException.Message);
				}
				Run(SettleFrames);
				return;
			}
		}
		Console.WriteLine("no public method " + w[2] + " on " + w[1]);
	}

	static object Parse(string text, Type type)
	{
		if (type.IsEnum)
		{
			return Enum.Parse(type, text, true);
		}
		return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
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

	// The open menus' texts, then the board from row 9 down to row 0.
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
		}

		BoardManager board = Object.FindObjectOfType<BoardManager>();
		if (board == null)
		{
			return;
		}
		string[,] squares = new string[10, 10];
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
		for (int y = 9; y >= 0; y--)
		{
			StringBuilder row = new StringBuilder(y + " ");
			for (int x = 0; x < 10; x++)
			{
				row.Append((squares[x, y] ?? " ").PadLeft(3));
			}
			Console.WriteLine(row);
		}
		Console.WriteLine("    0  1  2  3  4  5  6  7  8  9");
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
