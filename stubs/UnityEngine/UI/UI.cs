// Stand-in for the Unity engine: UnityEngine.UI (state only, nothing is drawn).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Selectable : MonoBehaviour
	{
		private bool _pointerDown;

		protected bool IsPressed()
		{
			return _pointerDown;
		}

		public virtual void OnPointerDown(PointerEventData eventData)
		{
			_pointerDown = true;
		}

		public virtual void OnPointerUp(PointerEventData eventData)
		{
			_pointerDown = false;
		}
	}

	public class Button : Selectable
	{
	}

	public class ScrollRect : MonoBehaviour
	{
		public RectTransform content;
		public Vector2 velocity;

		internal bool dragging { get; private set; }

		public virtual void OnBeginDrag(PointerEventData eventData)
		{
			dragging = true;
		}

		public virtual void OnEndDrag(PointerEventData eventData)
		{
			dragging = false;
		}

		public void StopMovement()
		{
			velocity = Vector2.zero;
		}
	}
}
