// Stand-in for the Unity engine: UnityEngine.Object (null semantics, Instantiate, Destroy, Find).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		readonly int instanceId = Engine.nextInstanceId++;
		string objectName = "";

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public int GetInstanceID()
		{
			return instanceId;
		}

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return o != null;
		}

		public override bool Equals(object other)
		{
			if (other == null) return destroyed;
			return other is Object o && this == o;
		}

		public override int GetHashCode()
		{
			return instanceId;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		// Only GameObjects can be instantiated; other kinds throw an ArgumentException.
		public static Object Instantiate(Object original)
		{
			return Cloner.Clone(original);
		}

		// Destroyed at the end of the frame (children too).
		public static void Destroy(Object obj)
		{
			if ((object)obj != null && !obj.destroyed && Engine.IndexRef(Engine.pendingDestroy, obj) < 0) Engine.pendingDestroy.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			if (target is GameObject go) go.dontDestroyOnLoad = true;
			else if (target is Component c) c.gameObject.dontDestroyOnLoad = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object FindObjectOfType(System.Type type)
		{
			List<Object> found = FindActive(type, true);
			return found.Count > 0 ? found[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<Object> found = FindActive(typeof(T), false);
			var result = new T[found.Count];
			for (int i = 0; i < found.Count; i++) result[i] = (T)found[i];
			return result;
		}

		static List<Object> FindActive(System.Type type, bool first)
		{
			var found = new List<Object>();
			foreach (GameObject go in Engine.objects)
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c)) found.Add(c);
				if (first && found.Count > 0) break;
			}
			return found;
		}
	}
}
