using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Game.Tests
{
	/// <summary>
	/// The game as the example host runs it, started once for the whole test run: a GameBuilder in
	/// every scene, frames of game time, and the player's clicks, taps, keys and app pause. An
	/// exception the engine swallows in a game message fails the test that caused it.
	/// </summary>
	public static class GameHost
	{
		public const float FrameTime = 0.05f;

		private static bool _started;
		private static readonly StringBuilder _output = new StringBuilder();
		private static readonly StringBuilder _errors = new StringBuilder();
		private static int _outputFrom;

		/// <summary>What the game and its stand-ins printed since the last ClearOutput.</summary>
		public static string Output
		{
			get { lock (_output) { return _output.ToString(_outputFrom, _output.Length - _outputFrom); } }
		}

		/// <summary>Everything printed since the start.</summary>
		public static string AllOutput
		{
			get { lock (_output) { return _output.ToString(); } }
		}

		public static void ClearOutput()
		{
			lock (_output) { _outputFrom = _output.Length; }
		}

		public static void Start()
		{
			if (_started)
			{
				return;
			}
			_started = true;
			Console.SetOut(new Capture(_output));
			Console.SetError(new Capture(_errors));
			UnityEngine.Random.InitState(7);

			string prefs = Path.Combine(Path.GetTempPath(), "gametests-" + Guid.NewGuid().ToString("N") + ".json");
			AppDomain.CurrentDomain.ProcessExit += (sender, e) => File.Delete(prefs);
			EngineHost.LogEnabled = true;
			EngineHost.PrefsFile = prefs;
			EngineHost.SceneLoader = scene => new GameObject("GameBuilder").AddComponent<GameBuilder>();
			Application.LoadLevelAsync("MainMenu");
			Run(8);
		}

		public static void Run(int frames)
		{
			for (int i = 0; i < frames; i++)
			{
				EngineHost.Frame(FrameTime);
				ThrowGameErrors();
			}
		}

		public static void Wait(float seconds)
		{
			Run((int)Math.Ceiling(seconds / FrameTime));
		}

		public static void RunUntil(Func<bool> done, float maxSeconds, string what)
		{
			for (float t = 0f; !done(); t += FrameTime)
			{
				if (t > maxSeconds)
				{
					throw new TimeoutException("waited " + maxSeconds + " s for " + what + " in " + Application.loadedLevelName);
				}
				Run(1);
			}
		}

		/// <summary>Opens a scene the way the game does, through Application.LoadLevelAsync.</summary>
		public static void Load(string scene)
		{
			Start();
			Application.LoadLevelAsync(scene);
			Run(8);
			if (Application.loadedLevelName != scene)
			{
				throw new InvalidOperationException("scene " + scene + " did not open");
			}
		}

		/// <summary>The main menu, freshly opened, with its buttons in.</summary>
		public static void MainMenu()
		{
			Load("MainMenu");
			Wait(1.5f);
		}

		/// <summary>The active object of that name (an instantiated menu is "Name(Clone)").</summary>
		public static GameObject Find(string name)
		{
			foreach (Transform t in Object.FindObjectsOfType<Transform>())
			{
				if (t.name == name || t.name == name + "(Clone)")
				{
					return t.gameObject;
				}
			}
			return null;
		}

		public static bool IsOpen(string name)
		{
			return Find(name) != null;
		}

		/// <summary>
		/// What a button does: calls the public method on a component of the named active object,
		/// then lets the game react.
		/// </summary>
		public static void Click(string name, string method, params object[] args)
		{
			foreach (Transform t in Object.FindObjectsOfType<Transform>())
			{
				if (t.name != name && t.name != name + "(Clone)")
				{
					continue;
				}
				foreach (Component c in t.GetComponents<Component>())
				{
					foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
					{
						ParameterInfo[] ps = m.GetParameters();
						if (m.Name != method || ps.Length < args.Length || (ps.Length > args.Length && !ps[args.Length].IsOptional))
						{
							continue;
						}
						object[] values = new object[ps.Length];
						for (int i = 0; i < ps.Length; i++)
						{
							values[i] = i < args.Length ? Convert(args[i], ps[i].ParameterType) : ps[i].DefaultValue;
						}
						try
						{
							m.Invoke(c, values);
						}
						catch (TargetInvocationException e)
						{
							throw e.InnerException;
						}
						Run(6);
						return;
					}
				}
			}
			throw new InvalidOperationException("no active " + name + " with a public " + method);
		}

		/// <summary>
		/// A finger on the named active button, as the example host's click: false where there is
		/// none to press.
		/// </summary>
		public static bool Press(string name)
		{
			GameObject button = Find(name);
			if (button == null || !EngineHost.Click(button))
			{
				return false;
			}
			Run(6);
			return true;
		}

		private static object Convert(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value))
			{
				return value;
			}
			return type.IsEnum ? Enum.ToObject(type, value) : System.Convert.ChangeType(value, type);
		}

		/// <summary>A tap on board square x,y: the mouse pressed and released over it.</summary>
		public static void Tap(int x, int y)
		{
			TileScript tile = Tile(x, y);
			if (tile == null)
			{
				throw new InvalidOperationException("no square " + x + "," + y);
			}
			Vector3 world = tile.transform.position;
			Vector3 screen = new Vector3(world.x + Screen.width / 2f, world.y + Screen.height / 2f, 0f);
			EngineHost.SetMouse(screen, true, false);
			Run(1);
			EngineHost.SetMouse(screen, false, true);
			Run(2);
		}

		public static TileScript Tile(int x, int y)
		{
			return Object.FindObjectsOfType<TileScript>().FirstOrDefault(t => t.gridX == x && t.gridY == y);
		}

		public static void Key(string key)
		{
			EngineHost.PressKey(key);
			Run(2);
		}

		/// <summary>The player leaves the app and comes back.</summary>
		public static void PauseAndResume()
		{
			EngineHost.SendFocus(false);
			EngineHost.SendPause(true);
			Run(1);
			EngineHost.SendPause(false);
			EngineHost.SendFocus(true);
			Run(2);
		}

		/// <summary>The texts shown under the named active object, joined by " | ".</summary>
		public static string Texts(string name)
		{
			GameObject root = Find(name);
			if (root == null)
			{
				return null;
			}
			return string.Join(" | ", root.GetComponentsInChildren<Text>()
				.Where(t => t.enabled && !string.IsNullOrEmpty(t.text)).Select(t => t.text.Replace("\n", " ")));
		}

		/// <summary>The text of the Text on the object at that path under the named active object.</summary>
		public static string Text(string name, string path)
		{
			Transform t = Find(name).transform.FindChild(path);
			return t.GetComponent<Text>().text;
		}

		public static bool Active(string name, string path)
		{
			Transform t = Find(name).transform.FindChild(path);
			return t != null && t.gameObject.activeInHierarchy;
		}

		/// <summary>The board units in play.</summary>
		public static List<UnitScript> Units()
		{
			BoardManager board = Object.FindObjectOfType<BoardManager>();
			return board == null ? new List<UnitScript>() : board.GetComponentsInChildren<UnitScript>().ToList();
		}

		/// <summary>
		/// The board as the player sees it, as the host's show prints it: own ranks, "?" for a
		/// hidden enemy, "~" a lake, "." an empty square; [x, y].
		/// </summary>
		public static string[,] Board()
		{
			string[,] squares = new string[StrategoBoard.SIZE, StrategoBoard.SIZE];
			BoardManager board = Object.FindObjectOfType<BoardManager>();
			foreach (TileScript tile in board.GetComponentsInChildren<TileScript>(true))
			{
				squares[tile.gridX, tile.gridY] = tile.Blocked ? "~" : ".";
			}
			foreach (UnitScript unit in Units())
			{
				bool seen = unit.transform.FindChild("unit_spine").GetComponent<Renderer>().enabled;
				squares[unit.infoObject.x, unit.infoObject.y] = seen ? unit.infoObject.rank.ToString() : "?";
			}
			return squares;
		}

		public static int Count(string[,] board, Func<string, bool> match)
		{
			return board.Cast<string>().Count(match);
		}

		public static bool IsRank(string square)
		{
			return square != "." && square != "~" && square != "?";
		}

		/// <summary>
		/// An error the game logs on a path the test takes on purpose; it is let through once.
		/// </summary>
		public static void ExpectError(string text)
		{
			_expectedErrors.Add(text);
		}

		private static readonly List<string> _expectedErrors = new List<string>();

		private static void ThrowGameErrors()
		{
			string errors;
			lock (_errors)
			{
				errors = _errors.ToString();
				_errors.Clear();
			}
			foreach (string expected in _expectedErrors.ToArray())
			{
				if (errors.Contains(expected))
				{
					errors = string.Join("\n", errors.Split('\n').Where(line => !line.Contains(expected))).Trim();
					_expectedErrors.Remove(expected);
				}
			}
			if (errors.Length > 0)
			{
				throw new Exception("the game raised an error in " + Application.loadedLevelName + ":\n" + errors);
			}
		}

		private class Capture : TextWriter
		{
			private readonly StringBuilder _into;

			public Capture(StringBuilder into)
			{
				_into = into;
			}

			public override Encoding Encoding
			{
				get { return Encoding.UTF8; }
			}

			public override void Write(char value)
			{
				lock (_into) { _into.Append(value); }
			}

			public override void Write(string value)
			{
				lock (_into) { _into.Append(value); }
			}
		}
	}
}
