// Stand-in for the Unity engine: UnityEngine.Events. An event holds at most one persistent call, as
// a scene or prefab wires it (a target object, a public method of one of its components and at
// most one argument), and the listeners that code adds; Instantiate copies the persistent call only.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	[Serializable]
	public class UnityEvent
	{
		[SerializeField] GameObject target;
		[SerializeField] string methodName;
		[SerializeField] string argument;

		List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			listeners.Add(call);
		}

		public void Invoke()
		{
			if (target != null) InvokePersistentCall();
			foreach (UnityAction call in listeners.ToArray()) call();
		}

		internal void SetPersistentCall(GameObject target, string methodName, string argument)
		{
			this.target = target;
			this.methodName = methodName;
			this.argument = argument;
		}

		void InvokePersistentCall()
		{
			int given = argument == null ? 0 : 1;
			foreach (MonoBehaviour c in target.GetComponents<MonoBehaviour>())
			{
				// The most derived method of that name, as a method hidden by a new one is not called.
				foreach (MethodInfo m in Engine.FindMethods(c.GetType(), methodName))
				{
					ParameterInfo[] ps = m.GetParameters();
					if (!m.IsPublic || ps.Length != given) continue;
					Engine.Call(c, m, given == 0 ? null : Convert(argument, ps[0].ParameterType));
					return;
				}
			}
			Debug.LogError("UnityEvent: no public method " + methodName + " with " + given + " argument(s) on " + target.name);
		}

		static object Convert(string text, Type type)
		{
			return type.IsEnum ? Enum.Parse(type, text) : System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}
	}
}
