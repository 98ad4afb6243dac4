using UnityEngine;
using System.Collections;

/// <summary>
/// Base of every menu: opening shows the menu and pops its items in, closing hides it. Both raise a
/// static event with the menu's object name, which InterfaceManager listens to.
/// </summary>
public class MenuBase : MonoBehaviour
{
	public delegate void MenuOpenDelegate(string menuName);
	public static MenuOpenDelegate OnMenuOpen;

	public delegate void MenuCloseDelegate(string menuName);
	public static MenuCloseDelegate OnMenuClose;

	/// <summary>
	/// The menu's panel; it scales in from zero on every Open.
	/// </summary>
	public GameObject menu;

	/// <summary>
	/// Optional main button, popped in after the panel.
	/// </summary>
	public GameObject redButton;

	public void Open()
	{
		gameObject.SetActive(true);

		if (OnMenuOpen != null)
		{
			OnMenuOpen(gameObject.name);
		}

		float delay = 0f;
		AnimateItem(delay, menu, 0.2f);
		delay += 0.2f;

		if (redButton != null)
		{
			AnimateItem(delay, redButton, 0.2f);
			delay += 0.1f;
		}

		AnimateExtraButtons(delay);
	}

	/// <summary>
	/// Hook for menus with buttons that pop in after the panel; the delay is when the first may
	/// start.
	/// </summary>
	public virtual void AnimateExtraButtons(float delay)
	{
	}

	public virtual void Close()
	{
		gameObject.SetActive(false);

		if (OnMenuClose != null)
		{
			OnMenuClose(gameObject.name);
		}
	}

	public virtual void ClosePressed()
	{
		Close();
	}

	/// <summary>
	/// Scales the item from zero to full size after the delay.
	/// </summary>
	public void AnimateItem(float delay, GameObject item, float time)
	{
		// A tween left from an earlier open or close would fight the new one.
		iTween.Stop(item);
		item.transform.localScale = new Vector3(0f, 0f, 1f);

		Hashtable hashTable = new Hashtable();
		hashTable.Add("scale", Vector3.one);
		hashTable.Add("time", time);
		hashTable.Add("delay", delay);
		hashTable.Add("easetype", iTween.EaseType.easeOutBack);
		iTween.ScaleTo(item, hashTable);
	}
}
