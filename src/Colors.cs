/// <summary>
/// Sides as player ids, the way the computer player and AIBattleManager name them.
/// </summary>
public class Colors
{
	public const int BLUE = 1;
	public const int RED = 2;
}
