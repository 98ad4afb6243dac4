/// <summary>
/// One side of a match. LevelManager activates the side whose turn it is and listens to its
/// requests.
/// </summary>
public abstract class Player
{
	/// <summary>
	/// A unit id of -1 asks for a computer move; otherwise it is the move the player chose.
	/// </summary>
	public delegate void MoveRequestDelegate(PlayerTypes playerType, int player, int unitId = -1, int x = -1, int y = -1);
	public MoveRequestDelegate OnMoveRequest;

	public delegate void AllowInputDelegate(bool allowInput, int player);
	public AllowInputDelegate OnAllowInput;

	protected int playerId;
	private bool _isActive;

	protected Player(int id)
	{
		playerId = id;
	}

	public abstract PlayerTypes PlayerType { get; }

	public bool IsActive
	{
		get
		{
			return _isActive;
		}
	}

	public virtual void Activate(bool active)
	{
		_isActive = active;
	}

	public abstract void MoveSelected(int unitId, int x, int y);
}
