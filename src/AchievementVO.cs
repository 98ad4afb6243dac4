/// <summary>
/// An achievement as the social service reports it: its id, whether it is completed and how far
/// it got, in steps (currentAmount) or percent (currentPerc).
/// </summary>
public class AchievementVO
{
	public string id = string.Empty;
	public bool completed = false;
	public int currentAmount = 0;
	public float currentPerc = 0f;
}
