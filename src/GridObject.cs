/// <summary>
/// A board square as the rules pass it around: a possible move (moveAllowed false when the rule
/// against moving back and forth bars it) or a blocked lake square.
/// </summary>
public class GridObject
{
	public int gridX;
	public int gridY;
	public bool moveAllowed;

	public GridObject(int gridX, int gridY, bool moveAllowed = true)
	{
		this.gridX = gridX;
		this.gridY = gridY;
		this.moveAllowed = moveAllowed;
	}
}
