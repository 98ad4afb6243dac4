// Stand-in for the Unity engine: the runtime behind the API (scene registry, messages by name,
// activation, destruction, coroutine scheduling).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		// Live scene objects and behaviours in creation order (prefab templates are not listed).
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static bool buildingTemplate;
		internal static bool inEndOfFrame;
		internal static int frame;
		internal static int nextInstanceId = 1;

		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

		// Methods named `name` with at most one parameter, from the most derived type declaring it.
		internal static MethodInfo[] FindMethods(Type type, string name)
		{
			if (methodCache.TryGetValue((type, name), out MethodInfo[] found)) return found;
			found = Array.Empty<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				var list = new List<MethodInfo>();
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters) list.Add(m);
				if (list.Count > 0) { found = list.ToArray(); break; }
			}
			methodCache[(type, name)] = found;
			return found;
		}

		// Picks the overload Unity would call for this argument; null when there is none.
		internal static MethodInfo PickMethod(Type type, string name, object arg, bool hasArg)
		{
			MethodInfo noParam = null;
			foreach (MethodInfo m in FindMethods(type, name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) { noParam = m; continue; }
				Type pt = ps[0].ParameterType;
				if (hasArg && (arg == null ? !pt.IsValueType : pt.IsInstanceOfType(arg))) return m;
			}
			return noParam;
		}

		// Calls a message; exceptions are printed and swallowed as Unity logs and continues.
		internal static object Call(MonoBehaviour target, MethodInfo m, object arg)
		{
			try
			{
				return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				ReportException(e.InnerException ?? e);
			}
			return null;
		}

		internal static bool Send(MonoBehaviour target, string name)
		{
			return Send(target, name, null, false);
		}

		// A message that returns an IEnumerator runs as a coroutine, as Start may in Unity.
		internal static bool Send(MonoBehaviour target, string name, object arg, bool hasArg)
		{
			MethodInfo m = PickMethod(target.GetType(), name, arg, hasArg);
			if (m == null) return false;
			object result = Call(target, m, arg);
			// Any message that returns an IEnumerator, Awake and Update included, starts a
			// coroutine here, whereas Unity lets Start and some event messages be coroutines and
			// reports an error for Awake or Update.
			if (result is System.Collections.IEnumerator routine && target.gameObject.activeInHierarchy)
				target.StartCoroutine(routine);
			return true;
		}

		// Lists of engine objects compare by reference (Object.Equals treats destroyed objects as null).
		internal static int IndexRef<T>(List<T> list, T item) where T : class
		{
			return list.FindIndex(x => ReferenceEquals(x, item));
		}

		internal static void RemoveRef<T>(List<T> list, T item) where T : class
		{
			int i = IndexRef(list, item);
			if (i >= 0) list.RemoveAt(i);
		}

		internal static void ReportException(Exception e)
		{
			Console.Error.WriteLine(e);
		}

		// The object just became active in the hierarchy: Awake (once) and OnEnable, parents first.
		internal static void Activate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (!go.activeInHierarchy) return;
				if (c is MonoBehaviour mb && !mb.destroyed) Wake(mb);
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf && go.activeInHierarchy) Activate(child.gameObject);
		}

		internal static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				Send(mb, "Awake");
			}
			if (mb.enabled && !mb.enableNotified && mb.gameObject.activeInHierarchy && !mb.destroyed)
			{
				mb.enableNotified = true;
				Send(mb, "OnEnable");
			}
		}

		// The object just left the active hierarchy: OnDisable, and its coroutines end.
		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb) Disable(mb, true);
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) Deactivate(child.gameObject);
		}

		internal static void Disable(MonoBehaviour mb, bool stopCoroutines)
		{
			if (stopCoroutines) StopCoroutines(mb, null);
			if (mb.enableNotified)
			{
				mb.enableNotified = false;
				Send(mb, "OnDisable");
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (c.owner == owner && (match == null || match(c))) c.Stop();
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is GameObject go) DestroyGameObject(go);
			else if (obj is Component c) DestroyComponent(c);
			else if ((object)obj != null) obj.destroyed = true;
		}

		static void DestroyGameObject(GameObject go)
		{
			if (go.destroyed) return;
			var all = new List<GameObject>();
			Collect(go, all);
			foreach (GameObject g in all)
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour mb) Disable(mb, true);
			foreach (GameObject g in all)
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Send(mb, "OnDestroy");
			if (go.transform.parentInternal != null) RemoveRef(go.transform.parentInternal.children, go.transform);
			foreach (GameObject g in all)
			{
				foreach (Component c in g.components)
				{
					c.destroyed = true;
					if (c is MonoBehaviour mb) RemoveRef(behaviours, mb);
				}
				g.destroyed = true;
				RemoveRef(objects, g);
			}
		}

		static void Collect(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform child in go.transform.children) Collect(child.gameObject, into);
		}

		static void DestroyComponent(Component c)
		{
			// Destroying a Transform is ignored in silence here, where Unity logs an error and
			// keeps the component.
			if (c.destroyed || c is Transform) return;
			if (c is MonoBehaviour mb)
			{
				Disable(mb, true);
				if (mb.awoken) Send(mb, "OnDestroy");
				RemoveRef(behaviours, mb);
			}
			RemoveRef(c.gameObject.components, c);
			c.destroyed = true;
		}

		internal static void FlushDestroys()
		{
			while (pendingDestroy.Count > 0)
			{
				Object[] batch = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in batch) DestroyNow(o);
			}
		}

		internal static void LoadScene(string name)
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parentInternal == null && !go.dontDestroyOnLoad) DestroyGameObject(go);
			Application.loadedLevelName = name;
			try
			{
				EngineHost.SceneLoader?.Invoke(name);
			}
			catch (Exception e)
			{
				ReportException(e);
			}
		}

		internal static bool Runs(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
		}
	}
}
