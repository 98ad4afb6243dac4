/// <summary>
/// Ranks run from 0 (flag) to 11 (bomb), as in ProbBoard.unitEnum.
/// </summary>
public static class Pieces {

	public const int NUMBER_OF_RANKS = 12;
}
