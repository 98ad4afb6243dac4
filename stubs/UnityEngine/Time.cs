// Stand-in for the Unity engine: Time (game time advanced by EngineHost.Frame).
namespace UnityEngine
{
	public static class Time
	{
		internal static double timeExact;

		public static float deltaTime { get; internal set; }

		public static float fixedDeltaTime { get; internal set; } = 0.02f;

		public static float time
		{
			get { return (float)timeExact; }
		}

		internal static void Advance(float dt)
		{
			deltaTime = dt;
			fixedDeltaTime = dt;
			timeExact += dt;
		}
	}
}
