// Stand-in for the Unity engine: Application (scene loading through the host, Quit, OpenURL)
// and AsyncOperation.
using System;

namespace UnityEngine
{
	public static class Application
	{
		internal static string pendingLevel;

		public static string loadedLevelName { get; internal set; } = "";

		// Loads at the start of the next frame: the old scene's roots go, then the host builds the new one.
		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			pendingLevel = levelName;
			return new AsyncOperation();
		}

		internal static void LoadPending()
		{
			if (pendingLevel == null) return;
			string level = pendingLevel;
			pendingLevel = null;
			Engine.LoadScene(level);
		}

		public static void Quit()
		{
			Console.WriteLine("Application.Quit");
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL " + url);
		}
	}

	public class AsyncOperation : YieldInstruction
	{
	}
}
