// Stand-in for the Unity engine: UnityEngine.UI (nothing is drawn; a button runs its click).
using UnityEngine.Events;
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
		public bool interactable = true;

		public virtual void OnPointerDown(PointerEventData eventData)
		{
		}

		public virtual void OnPointerUp(PointerEventData eventData)
		{
		}
	}

	public class Button : Selectable
	{
		[System.Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		// A click runs onClick only while the button is active, enabled and interactable.
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (enabled && gameObject.activeInHierarchy && interactable)
			{
				onClick.Invoke();
			}
		}
	}

	public class ScrollRect : MonoBehaviour
	{
		public RectTransform content;

		public virtual void OnBeginDrag(PointerEventData eventData)
		{
		}

		public virtual void OnEndDrag(PointerEventData eventData)
		{
		}

		public void StopMovement()
		{
		}
	}
}
