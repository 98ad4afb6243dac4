using UnityEngine;

/// <summary>
/// Small helpers shared by the level, the menus and analytics.
/// </summary>
public class StrategoUtil
{
	/// <summary>
	/// Prefab of a unit on the board: GridScript, UnitScript, UnitAnimationScript, BoxCollider2D
	/// and DepthSorter on the root, children "unit_spine", "hidden_icon_red", "hidden_icon_blue".
	/// </summary>
	public const string BOARD_UNIT_PATH = "Units/BoardUnit";

	/// <summary>
	/// Prefab of a unit on the attack screen: SkeletonAnimation and UnitAnimationScript on the root.
	/// </summary>
	public const string ATTACK_UNIT_PATH = "Units/AttackUnit";

	/// <summary>
	/// Player 1 plays red, player 2 blue.
	/// </summary>
	public static string GetColorString(int player)
	{
		return player == GameConstants.PLAYER_1_ID ? UnitColor.RED : UnitColor.BLUE;
	}

	public static string GetDifficultyString(int difficulty)
	{
		switch (difficulty)
		{
			case 1:
				return "Easy";
			case 2:
				return "Normal";
			case 3:
				return "Hard";
			default:
				return "Difficulty" + difficulty;
		}
	}

	/// <summary>
	/// Minutes and two-digit seconds: 75 gives "1:15".
	/// </summary>
	public static string GetTimeString(int seconds)
	{
		return (seconds / 60) + ":" + (seconds % 60).ToString("00");
	}

	/// <summary>
	/// A play time as the range of minutes it falls in, so analytics can group them: 130 seconds
	/// gives "2-5min", an hour or more "60+min".
	/// </summary>
	public static string GetAnalyticsTimeString(int seconds)
	{
		int[] limits = { 1, 2, 5, 10, 15, 20, 30, 45, 60 };
		int minutes = seconds / 60;
		int from = 0;
		for (int i = 0; i < limits.Length; i++)
		{
			if (minutes < limits[i])
			{
				return from + "-" + limits[i] + "min";
			}
			from = limits[i];
		}
		return from + "+min";
	}

	/// <summary>
	/// The terrain at the start of a battle or quick battle level name ("DESERT_Level_3_0" gives
	/// "DESERT"); other levels have none and give an empty string.
	/// </summary>
	public static string GetLevelTerrain()
	{
		string levelName = Application.loadedLevelName;
		if (GameModel.Instance.IsBattle || GameModel.Instance.IsQuickBattle)
		{
			return levelName.Substring(0, levelName.IndexOf('_'));
		}
		return string.Empty;
	}

	/// <summary>
	/// A unit of that rank and colour from the pool: the board unit (boardUnit true) with its rank
	/// label, or the attack-screen unit. Its skin follows rank, colour and GameModel.UnitStyle.
	/// </summary>
	public static GameObject GetUnit(int rank, string color, bool boardUnit)
	{
		GameObject unit = ResourcePool.Instance.Spawn(boardUnit ? BOARD_UNIT_PATH : ATTACK_UNIT_PATH);

		unit.GetComponent<UnitAnimationScript>().SetSkin(GetSkinName(rank, color));

		if (boardUnit)
		{
			// A reused unit may have been an enemy's hidden one; it starts shown.
			unit.transform.FindChild("unit_spine").GetComponent<Renderer>().enabled = true;
			unit.transform.FindChild("hidden_icon_" + UnitColor.RED).GetComponent<Renderer>().enabled = false;
			unit.transform.FindChild("hidden_icon_" + UnitColor.BLUE).GetComponent<Renderer>().enabled = false;

			unit.GetComponent<UnitScript>().SetRank(rank);
		}

		return unit;
	}

	/// <summary>
	/// Skins are named colour and rank, "red_10"; the classic style's start with "classic_".
	/// </summary>
	private static string GetSkinName(int rank, string color)
	{
		string skinName = color + "_" + rank;
		if (GameModel.Instance.UnitStyle == UnitStyles.CLASSIC)
		{
			skinName = "classic_" + skinName;
		}
		return skinName;
	}

	/// <summary>
	/// What a piece shows: "F" flag and "B" bomb; with ten as the highest rank the rank itself,
	/// else the old numbering where the marshal is 1, the scout 9 and the spy "S".
	/// </summary>
	public static string GetRankLabel(int rank)
	{
		switch (rank)
		{
			case StrategoConstants.FLAG_RANK:
				return "F";
			case StrategoConstants.BOMB_RANK:
				return "B";
			case StrategoConstants.SPY_RANK:
				return GameModel.Instance.TenIsHighestRank ? "1" : "S";
			default:
				return GameModel.Instance.TenIsHighestRank ? rank.ToString() : (11 - rank).ToString();
		}
	}
}
