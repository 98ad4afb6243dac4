// Stand-in for the Unity engine: Screen and SleepTimeout.
namespace UnityEngine
{
	public static class Screen
	{
		private static int _width = 768;
		private static int _height = 1024;

		public static int width { get { return _width; } }
		public static int height { get { return _height; } }

		// SleepTimeout.NeverSleep, SleepTimeout.SystemSetting or seconds.
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

		internal static void SetSize(int w, int h)
		{
			_width = w;
			_height = h;
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
}
