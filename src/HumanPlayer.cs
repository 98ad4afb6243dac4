/// <summary>
/// The side played on the board: its turn opens board input, and the move picked there is passed
/// on.
/// </summary>
public class HumanPlayer : Player
{
	public HumanPlayer(int id) : base(id)
	{
	}

	public override PlayerTypes PlayerType
	{
		get
		{
			return PlayerTypes.HUMAN;
		}
	}

	public override void Activate(bool active)
	{
		base.Activate(active);

		if (OnAllowInput != null)
		{
			OnAllowInput(active, playerId);
		}
	}

	public override void MoveSelected(int unitId, int x, int y)
	{
		if (OnMoveRequest != null)
		{
			OnMoveRequest(PlayerType, playerId, unitId, x, y);
		}
	}
}
