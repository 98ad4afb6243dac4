/*
 * Holds how many of each unit rank an army has, taken either from a preset army type or from a
 * caller's twelve-entry count array.
 */
using UnityEngine;

public class ArmySettings
{
	public string name = "custom";
	public int flags;
	public int marshals;
	public int generals;
	public int colonels;
	public int majors;
	public int captains;
	public int lieutenants;
	public int sergeants;
	public int miners;
	public int scouts;
	public int spys;
	public int bombs;

	public ArmySettings(string armyType)
	{
		switch (armyType)
		{
			case ArmyTypes.ARMY_10:
				// Entries follow SetUnitAmount's order, flags through bombs. This preset sums to
				// 10 units, ARMY_20 to 20 and ARMY_40 to 40.
				SetUnitAmount(new int[]{ 1,  1, 1, 0, 0, 0, 0, 0, 2, 2, 1, 2 });
				break;
			case ArmyTypes.ARMY_20:
				SetUnitAmount(new int[]{ 1,  1, 1, 1, 2, 2, 2, 2, 2, 2, 1, 3 });
				break;
			case ArmyTypes.ARMY_40:
				SetUnitAmount(new int[]{ 1,  1, 1, 2, 3, 4, 4, 4, 5, 8, 1, 6 });
				break;
			// An unknown type leaves every count at 0, but name is still set to that string.
			default:
				Debug.Log("ArmySettings has unknown army received => " + armyType);
				break;
		}
		name = armyType;
	}

	public ArmySettings(string armyType, int[] units)
	{
		SetUnitAmount(units);
		name = armyType;
	}

	/// <summary>
	/// Needs at least twelve entries: a shorter array throws IndexOutOfRangeException, and extra
	/// entries are ignored.
	/// </summary>
	private void SetUnitAmount(int[] units)
	{
		flags 		= units[0];
		marshals 	= units[1];
		generals 	= units[2];
		colonels 	= units[3];
		majors 		= units[4];
		captains 	= units[5];
		lieutenants = units[6];
		sergeants 	= units[7];
		miners 		= units[8];
		scouts 		= units[9];
		spys 		= units[10];
		bombs 		= units[11];
	}
}
