/*
 * Keeps a single fixed table from text id to Dutch text and answers every lookup through getText.
 * The table is static, so all NL instances share the same entries, which are built once when the
 * class is first used. Nothing in the class changes the table after that, and no order of calls is
 * needed.
 */
using System.Collections.Generic;

/// <summary>
/// Dutch texts by id. An id without a text here is shown as itself (story and achievement texts
/// are not part of the game's code).
/// </summary>
public class NL : ILanguage
{
	/// <summary>
	/// A collection initializer calls Add for each pair, so a duplicate id here throws while the
	/// type is being initialized, and NL then cannot be used at all. Ids are case-sensitive, so
	/// "RESULT_TOTAL_TIME" and "result_0" live side by side. Placeholders such as [rankid] and
	/// [price] are stored as written, and getText returns them unreplaced, so any substitution is
	/// up to the caller.
	/// </summary>
	private static readonly Dictionary<string, string> texts = new Dictionary<string, string>
	{
		// Results of a level
		{ "VICTORY", "Overwinning" },
		{ "DEFEAT", "Nederlaag" },
		{ "DRAW", "Gelijkspel" },
		{ "LEVEL_RESULT_WON", "Je hebt de veldslag gewonnen!" },
		{ "LEVEL_RESULT_LOSE", "Je hebt de veldslag verloren." },
		{ "LEVEL_RESULT_DRAW", "Geen van beide legers kan deze veldslag winnen." },
		{ "RESULT_TOTAL_TIME", "Totale tijd" },
		{ "RESULT_TOTAL_MOVES", "Aantal zetten" },
		{ "RESULT_UNITS_CAPTURED", "Eenheden verslagen" },
		{ "RESULT_BOMBS_DEFUSED", "Bommen onschadelijk gemaakt" },
		{ "RESULT_HIGHEST_RANK_KILLED", "Hoogste rang verslagen" },

		// Units and the attack screen (UNIT_ + rank)
		{ "UNIT_0", "Vlag" },
		{ "UNIT_1", "Spion" },
		{ "UNIT_2", "Verkenner" },
		{ "UNIT_3", "Mineur" },
		{ "UNIT_4", "Sergeant" },
		{ "UNIT_5", "Luitenant" },
		{ "UNIT_6", "Kapitein" },
		{ "UNIT_7", "Majoor" },
		{ "UNIT_8", "Kolonel" },
		{ "UNIT_9", "Generaal" },
		{ "UNIT_10", "Maarschalk" },
		{ "UNIT_11", "Bom" },
		{ "RANK_ID", "Rang [rankid]" },
		{ "VS", "VS" },
		{ "result_0", "Beide eenheden zijn verloren" },
		{ "result_1", "Je wint het gevecht" },
		{ "result_2", "Je verliest het gevecht" },

		// Tips
		{ "TIP_MOVE_NOT_ALLOWED_TITLE", "Zet niet toegestaan" },
		{ "TIP_MOVE_NOT_ALLOWED_TEXT", "Een stuk mag niet steeds heen en weer bewegen tussen dezelfde twee velden. Doe een andere zet." },
		{ "TIP_MARSHEL_BEAT_SPY_TITLE", "De maarschalk verslaat de spion" },
		{ "TIP_MARSHEL_BEAT_SPY_TEXT", "Als de maarschalk de spion aanvalt, wint de maarschalk. De spion verslaat de maarschalk alleen als de spion aanvalt." },
		{ "TIP_SPY_BEAT_MARSHEL_TITLE", "De spion verslaat de maarschalk" },
		{ "TIP_SPY_BEAT_MARSHEL_TEXT", "De spion is de laagste rang, maar als hij de maarschalk aanvalt, wint de spion." },

		// Achievements and purchases
		{ "ACHIEVEMENTS_UNAVAILABLE", "Prestaties niet beschikbaar" },
		{ "IOS_UNAVAILABLE_TEXT", "Log in bij Game Center om je prestaties te zien." },
		{ "ANDROID_UNAVAILABLE_TEXT", "Log in bij Google Play Games om je prestaties te zien." },
		{ "PURCHASE", "Aankoop" },
		{ "PURCHASE_FAILED", "De aankoop kon niet worden voltooid." },
		{ "RESTORE_TITLE", "Aankopen herstellen" },
		{ "RESTORE_SUCCES", "Je aankopen zijn hersteld." },
		{ "RESTORE_FAILED", "Je aankopen konden niet worden hersteld." },

		// Main menu and buttons
		{ "CAMPAIGN", "Campagne" },
		{ "BATTLE", "Veldslag" },
		{ "QUICK_BATTLE", "Snelle veldslag" },
		{ "STATISTICS", "Statistieken" },
		{ "ACHIEVEMENTS", "Prestaties" },
		{ "OPTIONS", "Opties" },
		{ "PLAY", "Spelen" },
		{ "PLAY_NOW", "Nu spelen" },
		{ "CONTINUE", "Doorgaan" },
		{ "NEW", "Nieuw" },
		{ "NEW_GAME", "Nieuw spel" },
		{ "RESUME", "Hervatten" },
		{ "RETRY", "Opnieuw" },
		{ "NEXT", "Volgende" },
		{ "PREVIOUS", "Vorige" },
		{ "BACK", "Terug" },
		{ "CLOSE", "Sluiten" },
		{ "OK", "OK" },
		{ "YES", "Ja" },
		{ "NO", "Nee" },
		{ "MAIN_MENU", "Hoofdmenu" },
		{ "PAUSE", "Pauze" },
		{ "GUIDE", "Handleiding" },
		{ "GRAVEYARD", "Kerkhof" },
		{ "CREDITS", "Makers" },
		{ "THANK_YOU_FOR_PLAYING", "Bedankt voor het spelen!" },
		{ "UNLOCK", "Ontgrendelen" },
		{ "QUIT_TITLE", "Spel afsluiten" },
		{ "QUIT_TEXT", "Wil je het spel afsluiten?" },
		{ "RESUME_TITLE", "Spel hervatten" },
		{ "RESUME_TEXT", "Je hebt een spel dat nog bezig is. Wil je het hervatten of een nieuw spel beginnen?" },
		{ "STORY_TITLE", "Missierapport" },

		// Battle settings and formations
		{ "BATTLE_SETTINGS", "Instellingen veldslag" },
		{ "BATTLEFIELD", "Slagveld" },
		{ "TERRAIN", "Terrein" },
		{ "TERRAIN_GRASS", "Gras" },
		{ "TERRAIN_DESERT", "Woestijn" },
		{ "TERRAIN_SNOW", "Sneeuw" },
		{ "SETUP", "Opstelling" },
		{ "SETUP_RANDOM", "Willekeurig" },
		{ "SETUP_MANUAL", "Handmatig" },
		{ "FORMATION_TITLE", "Formatie" },
		{ "FORMATION_INFO", "Tik op twee van je stukken om ze te wisselen, of kies een formatie." },
		{ "AGGRESSIVE", "Aanvallend" },
		{ "BALANCED", "Gebalanceerd" },
		{ "DEFENSIVE", "Verdedigend" },
		{ "CUSTOM", "Eigen" },
		{ "RESET", "Herstellen" },

		// Options
		{ "SOUND", "Geluid" },
		{ "MUSIC", "Muziek" },
		{ "DIFFICULTY", "Moeilijkheid" },
		{ "EASY", "Makkelijk" },
		{ "NORMAL", "Normaal" },
		{ "HARD", "Moeilijk" },
		{ "NUMBERING", "Nummering" },
		{ "TEN_IS_HIGHEST", "10 is hoogste" },
		{ "ONE_IS_HIGHEST", "1 is hoogste" },
		{ "UNIT_STYLE", "Stijl van de eenheden" },
		{ "UNIT_STYLE_DEFAULT", "Standaard" },
		{ "UNIT_STYLE_CLASSIC", "Klassiek" },
		{ "REPLAY_TUTORIAL", "Oefenspel opnieuw spelen" },
		{ "RESET_PROGRESS", "Voortgang wissen" },
		{ "RESET_PROGRESS_TEXT", "Alle voortgang, statistieken en prestaties worden gewist. Aankopen blijven behouden. Weet je het zeker?" },
		{ "RESTORE_PURCHASES", "Aankopen herstellen" },

		// Statistics
		{ "STAT_WINS", "Gewonnen" },
		{ "STAT_LOSSES", "Verloren" },
		{ "STAT_DRAWS", "Gelijkspel" },
		{ "STAT_BATTLE_TIME_TOTAL", "Totale tijd in veldslagen" },
		{ "STAT_BATTLE_TIME_AVERAGE", "Gemiddelde duur veldslag" },
		{ "STAT_BATTLE_TIME_FASTEST", "Snelste veldslag" },
		{ "STAT_CAMPAIGN_TIME_TOTAL", "Totale tijd in campagnes" },
		{ "STAT_MISSIONS_COMPLETED", "Missies voltooid" },
		{ "STAT_MARSHAL_KILLED_BY_SPY", "Maarschalken verslagen door een spion" },
		{ "STAT_BOMBS_DEFUSED", "Bommen onschadelijk gemaakt" },
		{ "STAT_TOTAL_STEPS", "Aantal zetten" },

		// Campaigns
		{ "CAMPAIGN_1_TITLE", "Campagne 1" },
		{ "CAMPAIGN_2_TITLE", "Campagne 2" },
		{ "CAMPAIGN2_BANNER_TEXT", "Leid je leger in een nieuwe campagne" },
		{ "CAMPAIGN2_BANNER_NR", "15 nieuwe missies" },
		{ "CAMPAIGN2_BANNER_PRICE", "Ontgrendel voor [price]" },

		// Guide
		{ "GUIDE_PAGE_1", "Verover de vijandelijke vlag, of zorg dat de vijand geen stuk meer kan bewegen. Elke beurt zet je een stuk een veld omhoog, omlaag, naar links of naar rechts; de verkenner mag in een rechte lijn zo ver als hij wil. Bommen en de vlag bewegen nooit, en geen stuk gaat de meren in." },
		{ "GUIDE_PAGE_2", "Een stuk dat op een vijandelijk stuk gaat, valt het aan: de hoogste rang wint en bij gelijke rang verliezen beide. De spion verslaat de maarschalk als de spion aanvalt. Alleen de mineur maakt een bom onschadelijk; elk ander stuk dat een bom aanvalt, is verloren." },
	};

	/// <summary>
	/// The lookup is an exact, case-sensitive match on the whole id. For example, "UNIT_10" gives
	/// "Maarschalk", while "unit_10" finds no entry and comes back as "unit_10".
	/// </summary>
	public string getText(string _ids)
	{
		// Dictionary.TryGetValue throws on a null key, so this guard keeps a null id from raising
		// an exception. A null id yields an empty string rather than being echoed back.
		if (_ids == null)
		{
			return string.Empty;
		}

		string text;
		// TryGetValue leaves text null when the id is missing, which is why the conditional
		// chooses the id itself instead of returning text.
		return texts.TryGetValue(_ids, out text) ? text : _ids;
	}
}
