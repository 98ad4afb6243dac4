/// <summary>
/// Data record for one unit: id, rank, grid position, owning player and optional probabilities; the
/// constructor derives the colour string from the player number via StrategoUtil.GetColorString.
/// </summary>
public class UnitInfoObject
{
    public int unitId;
    public int rank;
    public int x;
    public int y;
    public string color;
    public int playerId;
    public double[] probs;

    public UnitInfoObject(int unitId, int rank, int x, int y, int player, double[] probs = null)
    {
        this.unitId = unitId;
        this.rank = rank;
        this.x = x;
        this.y = y;
        this.color = StrategoUtil.GetColorString(player);
        this.playerId = player;
        this.probs = probs;
    }
	
    public UnitInfoObject() { }
}
