/// <summary>
/// Serializable record of one achievement: store ids, icon, type, progress toward targetAmount and
/// completion flag.
/// </summary>
[System.Serializable]
public class AchInfoObject
{
    public string id;
    public string gid;
    public bool completed;
    public UnityEngine.SpriteRenderer icon;
    public AchType achievementType;
    public int currentAmount;
    public int targetAmount;
    public bool noProgress;
}
