/// <summary>
/// Army sizes that ArmySettings knows; the number is the pieces per side.
/// </summary>
public class ArmyTypes
{
	public const string ARMY_10 = "ARMY_10";
	public const string ARMY_20 = "ARMY_20";
	public const string ARMY_40 = "ARMY_40";
}
