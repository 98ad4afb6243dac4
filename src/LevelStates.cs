/// <summary>
/// The three end states of a level, as StrategoAPI.OnLevelEnd reports them.
/// </summary>
public class LevelStates
{
	public const string PLAYER1_WON = "player1Won";
	public const string PLAYER2_WON = "player2Won";
	public const string TIE = "tie";
}
