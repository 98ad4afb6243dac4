// Stand-in for the Unity engine: the host interface (not a Unity API). The host runs frames,
// feeds input, clicks and screen size, and builds each scene through SceneLoader.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static string ResourcesFolder { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

		// Setting it loads PlayerPrefs from that file; PlayerPrefs.Save writes it.
		public static string PrefsFile
		{
			get { return PlayerPrefs.FilePath; }
			set { PlayerPrefs.LoadFrom(value); }
		}

		public static Action<string> SceneLoader { get; set; }

		public static bool LogEnabled { get; set; }

		public static bool IsDebugBuild { get; set; }

		// One frame. Behaviours added during the frame start on the next one.
		public static void Frame(float deltaTime)
		{
			Engine.frame++;
			Application.LoadPending();
			Time.Advance(deltaTime);
			MonoBehaviour[] present = Engine.behaviours.ToArray();
			foreach (MonoBehaviour mb in present)
			{
				if (mb.started || !mb.awoken || !Engine.Runs(mb)) continue;
				mb.started = true;
				Engine.Send(mb, "Start");
			}
			Call(present, "FixedUpdate");
			Rigidbody.StepAll(deltaTime);
			Call(present, "Update");
			foreach (Coroutine c in Engine.coroutines.ToArray())
				if (c.DueAfterUpdate()) c.Step();
			Engine.inEndOfFrame = true;
			foreach (Coroutine c in Engine.coroutines.ToArray())
				if (c.DueAtEndOfFrame()) c.Step();
			Engine.inEndOfFrame = false;
			Engine.FlushDestroys();
			Input.EndFrame();
		}

		static void Call(MonoBehaviour[] present, string message)
		{
			foreach (MonoBehaviour mb in present)
				if (mb.started && Engine.Runs(mb)) Engine.Send(mb, message);
		}

		public static void SetMouse(Vector3 screenPosition, bool down, bool up)
		{
			Input.SetMouse(screenPosition, down, up);
		}

		// A finger on a UI object: pointer down, pointer up and click, as the event system sends them
		// to the object's enabled selectables; an exception is printed, as Unity logs it. False
		// where the object has none.
		public static bool Click(GameObject target)
		{
			List<Selectable> selectables = new List<Selectable>();
			foreach (Selectable s in target.GetComponents<Selectable>())
				if (s.enabled && s.gameObject.activeInHierarchy) selectables.Add(s);
			if (selectables.Count == 0) return false;
			PointerEventData data = new PointerEventData(EventSystem.current);
			foreach (Selectable s in selectables) Execute(() => s.OnPointerDown(data));
			foreach (Selectable s in selectables) Execute(() => s.OnPointerUp(data));
			foreach (Selectable s in selectables)
				if (s is Button button) Execute(() => button.OnPointerClick(data));
			return true;
		}

		static void Execute(Action handler)
		{
			try
			{
				handler();
			}
			catch (Exception e)
			{
				Engine.ReportException(e);
			}
		}

		public static void PressKey(string key)
		{
			Input.PressKey(key);
		}

		public static void SetAxis(string axis, float value)
		{
			Input.SetAxis(axis, value);
		}

		public static void SetScreenSize(int width, int height)
		{
			Screen.SetSize(width, height);
		}

		public static void SendPause(bool paused)
		{
			Broadcast("OnApplicationPause", paused);
		}

		public static void SendFocus(bool focused)
		{
			Broadcast("OnApplicationFocus", focused);
		}

		// To every behaviour on an active object.
		static void Broadcast(string message, bool value)
		{
			foreach (MonoBehaviour mb in Engine.behaviours.ToArray())
				if (mb.awoken && !mb.destroyed && mb.gameObject.activeInHierarchy) Engine.Send(mb, message, value, true);
		}
	}
}
