/// <summary>
/// Storage key names shared by SaveAndLoad, the menus and the level managers; stored data is filed
/// under these strings, so changing one leaves data saved under the old string unread.
/// </summary>
public class SaveKeys {
	public const string EVENTS = "SaveKeyEvents";
	public const string ACHIEVEMENTS = "SaveKeyAchievements";
	public const string CAMPAIGN_LEVEL = "SaveKeyCampaignLevel";
	public const string CAMPAIGN_1_LEVEL = "SaveKeyCampaign1Level";
	public const string CAMPAIGN_PROGRESS = "SaveKeypeCampaignProgress";
    public const string BATTLE_LEVEL = "SaveKeyBattleLevel";
    public const string QUICK_BATTLE_LEVEL = "SaveKeyQuickBattleLevel";
	public const string SETTINGS = "SaveKeySettings";
	public const string BATTLE_FORMATION = "SaveKeyBattleFormation";
}
