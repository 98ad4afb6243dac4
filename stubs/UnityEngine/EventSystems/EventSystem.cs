// Stand-in for the Unity engine: UnityEngine.EventSystems. A UI element catches the pointer where
// it is an enabled Graphic on an active object whose RectTransform's rect lies under it.
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
	public class EventSystem
	{
		private static readonly EventSystem _current = new EventSystem();

		public static EventSystem current { get { return _current; } }

		// Pointer -1 is the mouse, 0 and up the touches.
		public bool IsPointerOverGameObject(int pointerId)
		{
			Vector2 screen = pointerId < 0 ? new Vector2(Input.mousePosition.x, Input.mousePosition.y) : Input.touches[pointerId].position;
			// The UI lies in the world as the camera maps it: screen pixels around the screen's centre.
			Vector2 point = new Vector2(screen.x - Screen.width / 2f, screen.y - Screen.height / 2f);
			foreach (Graphic graphic in Object.FindObjectsOfType<Graphic>())
			{
				if (graphic.enabled && graphic.transform is RectTransform rect && rect.Contains(point))
				{
					return true;
				}
			}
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
