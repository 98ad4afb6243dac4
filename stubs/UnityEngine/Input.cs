// Stand-in for the Unity engine: Input, Touch and KeyCode, fed by the host through EngineHost.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		private static Vector3 _mousePosition;
		private static bool _mouseDown;
		private static bool _mouseUp;
		private static readonly HashSet<string> _keysDown = new HashSet<string>();
		private static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();
		private static readonly Touch[] _touches = new Touch[0];

		public static Vector3 mousePosition { get { return _mousePosition; } }

		// Taps come through the mouse path, so there are never touches.
		public static Touch[] touches { get { return _touches; } }

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && _mouseDown;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && _mouseUp;
		}

		public static bool GetKeyDown(string name)
		{
			return _keysDown.Contains(name.ToLowerInvariant());
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return GetKeyDown(key.ToString());
		}

		public static float GetAxis(string axisName)
		{
			float value;
			return _axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		internal static void SetMouse(Vector3 position, bool down, bool up)
		{
			_mousePosition = position;
			_mouseDown = down;
			_mouseUp = up;
		}

		internal static void PressKey(string key)
		{
			_keysDown.Add(key.ToLowerInvariant());
		}

		internal static void SetAxis(string axisName, float value)
		{
			_axes[axisName] = value;
		}

		// Clears what lasts one frame only; the mouse position and axes stay.
		internal static void EndFrame()
		{
			_mouseDown = false;
			_mouseUp = false;
			_keysDown.Clear();
		}
	}

	public struct Touch
	{
		public Vector2 position;
	}

	public enum KeyCode
	{
		Escape = 27
	}
}
