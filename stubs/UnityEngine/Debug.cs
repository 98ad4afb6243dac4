// Stand-in for the Unity engine: Debug (printed only when the host switches logging on).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static bool isDebugBuild
		{
			get { return EngineHost.IsDebugBuild; }
		}

		public static void Log(object message)
		{
			if (EngineHost.LogEnabled) Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			if (EngineHost.LogEnabled) Console.Error.WriteLine(message);
		}
	}
}
