using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Rank label on a board unit, in the numbering the player chose.
/// </summary>
public class FieldUnitLabelSprite : MonoBehaviour
{
	public Text label;

	public void ShowRank(int rank)
	{
		label.text = StrategoUtil.GetRankLabel(rank);
		label.enabled = true;
	}

	public void HideRank()
	{
		label.enabled = false;
	}
}
