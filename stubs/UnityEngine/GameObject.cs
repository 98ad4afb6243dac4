// Stand-in for the Unity engine: GameObject (components, activation, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfState = true;
		internal bool isTemplate;
		internal bool dontDestroyOnLoad;
		Transform transformComponent;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, true)
		{
		}

		// Scene objects are registered; objects built for a prefab template are not.
		internal GameObject(string name, bool active)
		{
			this.name = name;
			activeSelfState = active;
			isTemplate = Engine.buildingTemplate;
			if (!isTemplate) Engine.objects.Add(this);
			Attach(new Transform());
		}

		public Transform transform
		{
			get { return transformComponent; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return activeSelfState; }
			internal set { activeSelfState = value; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (isTemplate || destroyed) return false;
				for (Transform t = transformComponent; t != null; t = t.parentInternal)
					if (!t.gameObject.activeSelfState) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfState == value) return;
			bool was = activeInHierarchy;
			activeSelfState = value;
			bool now = activeInHierarchy;
			if (!was && now) Engine.Activate(this);
			else if (was && !now) Engine.Deactivate(this);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(RectTransform))
			{
				if (transformComponent is RectTransform existing) return existing;
				var rect = new RectTransform();
				rect.ReplaceTransform(transformComponent);
				components[Engine.IndexRef(components, transformComponent)] = rect;
				rect.gameObject = this;
				transformComponent = rect;
				return rect;
			}
			// Asking for another Transform gives back the one present, whereas Unity logs that the
			// object already has one and returns null.
			if (typeof(Transform).IsAssignableFrom(componentType)) return transformComponent;
			Component c = Attach((Component)Activator.CreateInstance(componentType, true));
			if (c is MonoBehaviour mb && activeInHierarchy) Engine.Wake(mb);
			return c;
		}

		// Adds a component without sending messages.
		internal Component Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if (c is Transform t) transformComponent = t;
			if (c is MonoBehaviour mb && !isTemplate) Engine.behaviours.Add(mb);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T match) return match;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			var found = new List<T>();
			foreach (Component c in components)
				if (c is T match) found.Add(match);
			return found.ToArray();
		}

		// Depth first; inactive objects are left out, as in Unity.
		public T GetComponentInChildren<T>()
		{
			T[] found = GetComponentsInChildren<T>(false);
			return found.Length > 0 ? found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var found = new List<T>();
			CollectInChildren(this, includeInactive, found);
			return found.ToArray();
		}

		static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.components)
				if (c is T match) found.Add(match);
			foreach (Transform child in go.transformComponent.children)
				CollectInChildren(child.gameObject, includeInactive, found);
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, false, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, true, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, false, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			SendMessage(methodName, value, true, options);
		}

		// Every script on the object that has the method receives it; none on an inactive object.
		void SendMessage(string methodName, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			if (activeInHierarchy)
			{
				foreach (Component c in components.ToArray())
				{
					if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
					received |= Engine.Send(mb, methodName, value, hasValue);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}
}
