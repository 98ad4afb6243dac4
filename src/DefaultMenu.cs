using UnityEngine;

/// <summary>
/// Message popup: a title and a text, both by text id, and a button that closes it.
/// </summary>
public class DefaultMenu : MenuBase
{
	public delegate void MenuClosedDelegate();
	public MenuClosedDelegate OnMenuClosed;

	public MultiLanguageComponent titleText;
	public MultiLanguageComponent contentText;

	public void SetContent(string titleIds, string textIds)
	{
		titleText.ShowTextWithIds(titleIds);
		contentText.ShowTextWithIds(textIds);
	}

	public void Show()
	{
		Open();
	}

	public override void Close()
	{
		base.Close();

		if (OnMenuClosed != null)
		{
			OnMenuClosed();
		}
	}
}
