/// <summary>
/// Holds the colour strings "red" and "blue" used for units.
/// </summary>
public class UnitColor
{
    public const string RED = "red";
    public const string BLUE = "blue";
}
