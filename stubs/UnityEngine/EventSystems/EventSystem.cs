// Stand-in for the Unity engine: UnityEngine.EventSystems. This host has no UI pointer, so
// nothing is ever under one.
namespace UnityEngine.EventSystems
{
	public class EventSystem
	{
		private static readonly EventSystem _current = new EventSystem();

		public static EventSystem current { get { return _current; } }

		public bool IsPointerOverGameObject(int pointerId)
		{
			return false;
		}
	}

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem)
		{
		}
	}

	public class PointerEventData : BaseEventData
	{
		public Vector2 position;

		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}
	}
}
