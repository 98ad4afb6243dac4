/// <summary>
/// The computer's side: on its turn it asks for a move, which LevelManager has StrategoAPI choose.
/// </summary>
public class AiPlayer : Player
{
	public AiPlayer(int id) : base(id)
	{
	}

	public override PlayerTypes PlayerType
	{
		get
		{
			return PlayerTypes.AI;
		}
	}

	/// <summary>
	/// Leaves board input to the human side: locking it here also switches off the tiles, and as
	/// player 2 the computer is deactivated after player 1's turn has begun.
	/// </summary>
	public override void Activate(bool active)
	{
		base.Activate(active);

		if (active && OnMoveRequest != null)
		{
			OnMoveRequest(PlayerType, playerId);
		}
	}

	public override void MoveSelected(int unitId, int x, int y)
	{
		// The computer's moves come from StrategoAPI.AiMove, never from the board.
	}
}
