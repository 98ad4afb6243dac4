/*
 * Holds the English strings in one static, read-only dictionary that every EN instance shares and
 * that is filled once, when the type is first used. getText is the only way in, so lookups never
 * change the table. Placeholders such as [rankid] and [price] stay in the returned string as they
 * are, for the caller to replace. UNIT_ ids are keyed by rank, so a caller builds the id by
 * appending the rank number.
 */
using System.Collections.Generic;

/// <summary>
/// English texts by id. An id without a text here is shown as itself (story and achievement texts
/// are not part of the game's code).
/// </summary>
public class EN : ILanguage
{
	/// <summary>
	/// Keys use the default case-sensitive comparer, so "unit_0" does not match "UNIT_0" and comes
	/// back unchanged. A duplicate key in this initializer would throw when the type is first used,
	/// so each id must appear only once.
	/// </summary>
	private static readonly Dictionary<string, string> texts = new Dictionary<string, string>
	{
		// Results of a level
		{ "VICTORY", "Victory" },
		{ "DEFEAT", "Defeat" },
		{ "DRAW", "Draw" },
		{ "LEVEL_RESULT_WON", "You have won the battle!" },
		{ "LEVEL_RESULT_LOSE", "You have lost the battle." },
		{ "LEVEL_RESULT_DRAW", "Neither army can win this battle." },
		{ "RESULT_TOTAL_TIME", "Total time" },
		{ "RESULT_TOTAL_MOVES", "Total moves" },
		{ "RESULT_UNITS_CAPTURED", "Units captured" },
		{ "RESULT_BOMBS_DEFUSED", "Bombs defused" },
		{ "RESULT_HIGHEST_RANK_KILLED", "Highest rank captured" },

		// Units and the attack screen (UNIT_ + rank)
		{ "UNIT_0", "Flag" },
		{ "UNIT_1", "Spy" },
		{ "UNIT_2", "Scout" },
		{ "UNIT_3", "Miner" },
		{ "UNIT_4", "Sergeant" },
		{ "UNIT_5", "Lieutenant" },
		{ "UNIT_6", "Captain" },
		{ "UNIT_7", "Major" },
		{ "UNIT_8", "Colonel" },
		{ "UNIT_9", "General" },
		{ "UNIT_10", "Marshal" },
		{ "UNIT_11", "Bomb" },
		{ "RANK_ID", "Rank [rankid]" },
		{ "VS", "VS" },
		{ "result_0", "Both units are lost" },
		{ "result_1", "You win the fight" },
		{ "result_2", "You lose the fight" },

		// Tips
		{ "TIP_MOVE_NOT_ALLOWED_TITLE", "Move not allowed" },
		{ "TIP_MOVE_NOT_ALLOWED_TEXT", "A piece may not keep moving back and forth between the same two squares. Make another move." },
		{ "TIP_MARSHEL_BEAT_SPY_TITLE", "The marshal beats the spy" },
		{ "TIP_MARSHEL_BEAT_SPY_TEXT", "When the marshal attacks the spy, the marshal wins. The spy only beats the marshal when the spy attacks." },
		{ "TIP_SPY_BEAT_MARSHEL_TITLE", "The spy beats the marshal" },
		{ "TIP_SPY_BEAT_MARSHEL_TEXT", "The spy is the lowest rank, but when it attacks the marshal, the spy wins." },

		// Achievements and purchases
		{ "ACHIEVEMENTS_UNAVAILABLE", "Achievements unavailable" },
		{ "IOS_UNAVAILABLE_TEXT", "Sign in to Game Center to see your achievements." },
		{ "ANDROID_UNAVAILABLE_TEXT", "Sign in to Google Play Games to see your achievements." },
		{ "PURCHASE", "Purchase" },
		{ "PURCHASE_FAILED", "The purchase could not be completed." },
		{ "RESTORE_TITLE", "Restore purchases" },
		{ "RESTORE_SUCCES", "Your purchases have been restored." },
		{ "RESTORE_FAILED", "Your purchases could not be restored." },

		// Main menu and buttons
		{ "CAMPAIGN", "Campaign" },
		{ "BATTLE", "Battle" },
		{ "QUICK_BATTLE", "Quick battle" },
		{ "STATISTICS", "Statistics" },
		{ "ACHIEVEMENTS", "Achievements" },
		{ "OPTIONS", "Options" },
		{ "PLAY", "Play" },
		{ "PLAY_NOW", "Play now" },
		{ "CONTINUE", "Continue" },
		{ "NEW", "New" },
		{ "NEW_GAME", "New game" },
		{ "RESUME", "Resume" },
		{ "RETRY", "Retry" },
		{ "NEXT", "Next" },
		{ "PREVIOUS", "Previous" },
		{ "BACK", "Back" },
		{ "CLOSE", "Close" },
		{ "OK", "OK" },
		{ "YES", "Yes" },
		{ "NO", "No" },
		{ "MAIN_MENU", "Main menu" },
		{ "PAUSE", "Pause" },
		{ "GUIDE", "Guide" },
		{ "GRAVEYARD", "Graveyard" },
		{ "CREDITS", "Credits" },
		{ "THANK_YOU_FOR_PLAYING", "Thank you for playing!" },
		{ "UNLOCK", "Unlock" },
		{ "QUIT_TITLE", "Quit game" },
		{ "QUIT_TEXT", "Do you want to quit the game?" },
		{ "RESUME_TITLE", "Resume game" },
		{ "RESUME_TEXT", "You have a game in progress. Do you want to resume it or start a new game?" },
		{ "STORY_TITLE", "Mission report" },

		// Battle settings and formations
		{ "BATTLE_SETTINGS", "Battle settings" },
		{ "BATTLEFIELD", "Battlefield" },
		{ "TERRAIN", "Terrain" },
		{ "TERRAIN_GRASS", "Grass" },
		{ "TERRAIN_DESERT", "Desert" },
		{ "TERRAIN_SNOW", "Snow" },
		{ "SETUP", "Setup" },
		{ "SETUP_RANDOM", "Random" },
		{ "SETUP_MANUAL", "Manual" },
		{ "FORMATION_TITLE", "Formation" },
		{ "FORMATION_INFO", "Tap two of your pieces to swap them, or choose a formation." },
		{ "AGGRESSIVE", "Aggressive" },
		{ "BALANCED", "Balanced" },
		{ "DEFENSIVE", "Defensive" },
		{ "CUSTOM", "Custom" },
		{ "RESET", "Reset" },

		// Options
		{ "SOUND", "Sound" },
		{ "MUSIC", "Music" },
		{ "DIFFICULTY", "Difficulty" },
		{ "EASY", "Easy" },
		{ "NORMAL", "Normal" },
		{ "HARD", "Hard" },
		{ "NUMBERING", "Numbering" },
		{ "TEN_IS_HIGHEST", "10 is highest" },
		{ "ONE_IS_HIGHEST", "1 is highest" },
		{ "UNIT_STYLE", "Unit style" },
		{ "UNIT_STYLE_DEFAULT", "Standard" },
		{ "UNIT_STYLE_CLASSIC", "Classic" },
		{ "REPLAY_TUTORIAL", "Replay tutorial" },
		{ "RESET_PROGRESS", "Reset progress" },
		{ "RESET_PROGRESS_TEXT", "All progress, statistics and achievements will be erased. Purchases stay. Are you sure?" },
		{ "RESTORE_PURCHASES", "Restore purchases" },

		// Statistics
		{ "STAT_WINS", "Wins" },
		{ "STAT_LOSSES", "Losses" },
		{ "STAT_DRAWS", "Draws" },
		{ "STAT_BATTLE_TIME_TOTAL", "Total battle time" },
		{ "STAT_BATTLE_TIME_AVERAGE", "Average battle time" },
		{ "STAT_BATTLE_TIME_FASTEST", "Fastest battle" },
		{ "STAT_CAMPAIGN_TIME_TOTAL", "Total campaign time" },
		{ "STAT_MISSIONS_COMPLETED", "Missions completed" },
		{ "STAT_MARSHAL_KILLED_BY_SPY", "Marshals beaten by a spy" },
		{ "STAT_BOMBS_DEFUSED", "Bombs defused" },
		{ "STAT_TOTAL_STEPS", "Total moves" },

		// Campaigns
		{ "CAMPAIGN_1_TITLE", "Campaign 1" },
		{ "CAMPAIGN_2_TITLE", "Campaign 2" },
		{ "CAMPAIGN2_BANNER_TEXT", "Lead your army in a new campaign" },
		{ "CAMPAIGN2_BANNER_NR", "15 new missions" },
		{ "CAMPAIGN2_BANNER_PRICE", "Unlock for [price]" },

		// Guide
		{ "GUIDE_PAGE_1", "Capture the enemy flag, or leave the enemy without a piece that can move. Each turn one piece moves one square up, down, left or right; the scout may run any distance in a straight line. Bombs and the flag never move, and no piece enters the lakes." },
		{ "GUIDE_PAGE_2", "Moving onto an enemy piece attacks it: the higher rank wins and equal ranks are both lost. The spy beats the marshal when the spy attacks. Only the miner defuses a bomb; any other piece that attacks a bomb is lost." },
	};

	/// <summary>
	/// The argument is used as a single key. For example, "UNIT_10" gives "Marshal", while
	/// "UNIT_12" has no entry and comes back as "UNIT_12".
	/// </summary>
	public string getText(string _ids)
	{
		// Null has to be caught before the lookup, because Dictionary.TryGetValue throws
		// ArgumentNullException on a null key.
		if (_ids == null)
		{
			return string.Empty;
		}

		string text;
		// TryGetValue makes one hash lookup. On a miss, text is left null and is not used, and the
		// id itself is returned, so a missing entry never throws.
		return texts.TryGetValue(_ids, out text) ? text : _ids;
	}
}
