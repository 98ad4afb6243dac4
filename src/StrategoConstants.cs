/// <summary>
/// The ranks that the rules treat specially (ProbBoard.unitEnum numbers them all).
/// </summary>
public class StrategoConstants
{
	public const int FLAG_RANK = 0;
	public const int SPY_RANK = 1;
	public const int MINER_RANK = 3;
	public const int MARSHAL_RANK = 10;
	public const int BOMB_RANK = 11;
}
