// Stand-in for the Unity engine: Instantiate's deep copy of a hierarchy with Unity's
// serialization rules (public and [SerializeField] fields; references into the copy remapped).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags InstanceFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Clone(Object original)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is GameObject go) return CloneHierarchy(go);
			// Only a GameObject is accepted here, unlike Unity, whose Instantiate also copies a
			// component (with its whole object and returning the copied component) or any other
			// Object.
			throw new ArgumentException("Only a GameObject can be instantiated here, not a " + original.GetType().Name + ".");
		}

		static GameObject CloneHierarchy(GameObject original)
		{
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CloneNode(original, null, map, pairs);
			foreach (var pair in pairs) CopyFields(pair.Key, pair.Value, map);
			root.name = original.name + "(Clone)";
			if (original.activeSelf) root.SetActive(true);
			return root;
		}

		// Builds the copy silently (inactive root, so no messages yet).
		static GameObject CloneNode(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var dst = new GameObject(src.name, false);
			if (parent != null)
			{
				dst.activeSelf = src.activeSelf;
				dst.transform.parentInternal = parent;
				parent.children.Add(dst.transform);
			}
			map[src] = dst;
			foreach (Component c in src.components)
			{
				Component copy;
				if (c is Transform t)
				{
					if (t is RectTransform) dst.AddComponent(typeof(RectTransform));
					dst.transform.CopyLocal(t);
					copy = dst.transform;
				}
				else
				{
					copy = dst.Attach((Component)Activator.CreateInstance(c.GetType(), true));
					if (c is Behaviour b) ((Behaviour)copy).enabledState = b.enabledState;
					pairs.Add(new KeyValuePair<Component, Component>(c, copy));
				}
				map[c] = copy;
			}
			foreach (Transform child in src.transform.children) CloneNode(child.gameObject, dst.transform, map, pairs);
			return dst;
		}

		static IEnumerable<Type> Chain(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
				yield return t;
		}

		// Engine components keep all their state; game scripts keep what Unity serializes.
		static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			foreach (Type t in Chain(src.GetType()))
			{
				bool engineType = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(InstanceFields))
				{
					if (f.IsInitOnly || (!engineType && !IsSerialized(f))) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
				}
			}
		}

		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsNotSerialized || f.IsInitOnly) return false;
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) return false;
			return IsSerializableType(f.FieldType);
		}

		static bool IsSerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
			if (t.IsValueType && t.Assembly == typeof(Object).Assembly) return true;
			return t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly
				&& !typeof(Delegate).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericType;
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null || value is string) return value;
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum) return value;
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value) copy.Add(CopyValue(item, map, depth));
				return copy;
			}
			// A [Serializable] class (of the game, or an event's persistent call) is copied by value,
			// as Unity does (depth-limited).
			if (!t.IsValueType && (t.Assembly != typeof(Object).Assembly || typeof(Events.UnityEvent).IsAssignableFrom(t))
				&& t.IsDefined(typeof(SerializableAttribute), false) && depth < 7)
			{
				object copy = RuntimeHelpers.GetUninitializedObject(t);
				ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				ctor?.Invoke(copy, null);
				for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
					foreach (FieldInfo f in bt.GetFields(InstanceFields))
						if (IsSerialized(f)) f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
				return copy;
			}
			// A [Serializable] struct of the game falls through to here and is returned as it is,
			// so an array or list inside it stays shared with the original, whereas Unity copies
			// such a struct's fields one by one.
			return value;
		}
	}
}
