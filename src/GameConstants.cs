/// <summary>
/// Player ids; player 1 is the side at the bottom of the board.
/// </summary>
public class GameConstants
{
	public const int PLAYER_1_ID = 1;
	public const int PLAYER_2_ID = 2;
}
