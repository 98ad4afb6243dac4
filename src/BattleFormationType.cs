/*
 * String constants for the formation type names that BattleFormationMenu puts into its results.
 */
using UnityEngine;

public class BattleFormationType
{
	public const string AGGRESSIVE = "AGGRESSIVE";

	public const string BALANCED = "BALANCED";

	public const string DEFENSIVE = "DEFENSIVE";
	
	public const string CUSTOM = "CUSTOM";
}
