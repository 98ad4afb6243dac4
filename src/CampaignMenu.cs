/*
 * Runs the campaign selection menu: it hears CampaignModel's purchase and failed-purchase events,
 * swaps the second campaign's upsell banner for its bought panel, and picks play or continue
 * buttons from each campaign's last played level. Show settles that layout, records which CA_1
 * buttons ended up active, then opens the menu, and AnimateExtraButtons staggers only those
 * buttons. Start and continue set CampaignModel.currCampaignId before building the level name they
 * hand to OnLoadLevel.
 */
using UnityEngine;
using UnityEngine.UI;

public class CampaignMenu : MenuBase
{
	/// <summary>
	/// The menu always passes true for save, and StartCampaign and ContinueCampaign do nothing when
	/// no handler is attached.
	/// </summary>
	public delegate void LoadLevelDelegate(string levelName, bool save);
	public LoadLevelDelegate OnLoadLevel;


	public GameObject CA_0_playNowBtn;
	public GameObject CA_0_continueBtn;
	public MultiLanguageComponent newTxt;
	public MultiLanguageComponent BannerText;
	public MultiLanguageComponent BannerNr;
	public MultiLanguageComponent BannerPrice;
	public GameObject CA_1_bg;
	public GameObject CA_1_mapBg;
	public GameObject CA_1_newBg;
	public GameObject CA_1_button;
	public MultiLanguageComponent CA_2_text;
	public GameObject CA_1_bought_bg;
	public GameObject CA_1_playNowBtn;
	public GameObject CA_1_continueBtn;

	/// <summary>
	/// Snapshots taken in Show, so AnimateExtraButtons follows the layout of the last Show rather
	/// than the buttons' live state.
	/// </summary>
	bool CA_1_upsellBtnActive;
	bool CA_1_playBtnActive;
	bool CA_1_continueBtnActive;

	private void Awake() {
		// Listen important campaign events
		CampaignModel.Instance.OnCampaignBought += CampaignBought;
		CampaignModel.Instance.OnPurchaseFailed += PurchaseFailed;
	}

	private void OnDestroy() {
		// Stop listening to campaign events
		CampaignModel.Instance.OnCampaignBought -= CampaignBought;
		CampaignModel.Instance.OnPurchaseFailed -= PurchaseFailed;
	}

	public void Show() {
		// Undoes any disable left by UnlockCampaign1, so each Show starts with a pressable unlock
		// button.
		EnableUnlockButton(true);

		// Show if campaign 2 is bought or not
		ShowOrHideUpsell();

		CA_1_upsellBtnActive = CA_1_button == null ? false : CA_1_button.activeInHierarchy;
		Debug.Log("CampaignMenu; Show; CA_1_playNowBtn.activeInHierarchy = " + CA_1_playNowBtn.activeInHierarchy);
		CA_1_playBtnActive = CA_1_playNowBtn == null ? false : CA_1_playNowBtn.activeInHierarchy;
		CA_1_continueBtnActive = CA_1_continueBtn == null ? false : CA_1_continueBtn.activeInHierarchy;

		Open();
	}

	public override void AnimateExtraButtons(float delay) {
		// Each active button takes the next slot, 0.1 s after the previous one: with delay 0.5 and
		// all three active they start at 0.5, 0.6 and 0.7, and with only the continue button
		// active it starts at 0.5.
		if(CA_1_upsellBtnActive) {
			AnimateItem(delay, CA_1_button, 0.2f);
			delay += 0.1f;
		}

		if(CA_1_playBtnActive) {
			AnimateItem(delay, CA_1_playNowBtn, 0.2f);
			delay += 0.1f;
		}

		if(CA_1_continueBtnActive) {
			AnimateItem(delay, CA_1_continueBtn, 0.2f);
			delay += 0.1f;
		}
	}

	/// <summary>
	/// True when CampaignModel holds a last played level other than -1 for campaign 0 or 1; -1 is
	/// what ResetCampaign writes, and any other campaign number returns false.
	/// </summary>
	private bool CheckCampaignSaved(int campaignNr) {
		if(campaignNr == 0) {
			if(CampaignModel.Instance.RequestLastPlayedCampaignLevel(campaignNr) == -1) {
				return false;
			}
			else {
				return true;
			}
		}
		else if(campaignNr == 1){
			if(CampaignModel.Instance.RequestLastPlayedCampaignLevel(campaignNr) == -1) {
				return false;
			}
			else {
				return true;
			}
		}
		return false;
	}

	private void PurchaseFailed() {
		EnableUnlockButton(true);
	}

	private void EnableUnlockButton(bool enable) {
		// Enable Unlock button
		if (CA_1_button != null) {
			Button unlock_btn = CA_1_button.GetComponent<Button> ();
			if (unlock_btn != null) {
				unlock_btn.enabled = enable;
			}
		}
	}

	private void CampaignBought(int campaignNr) {
		ShowOrHideUpsell();
	}

	public void ShowOrHideUpsell() {
		BannerPrice.gameObject.SetActive(false);

		if(CampaignModel.Instance.GetCampaignBought(1)) {
			newTxt.gameObject.SetActive(false);
			BannerText.gameObject.SetActive(false);
			BannerNr.gameObject.SetActive(false);
			CA_1_bg.SetActive(false);
			CA_1_mapBg.SetActive(false);
			CA_1_newBg.SetActive(false);
			CA_1_button.SetActive(false);

			// With the upsell parts hidden, CA_2_text moves to local y 759 and, further down, the
			// menu to local y -240.
			Vector3 pos = CA_2_text.gameObject.transform.localPosition;
			pos.y = 759;
			CA_2_text.gameObject.transform.localPosition = pos;

			CA_1_bought_bg.SetActive(true);
			Debug.Log("ShowOrHideUpsell; CA_1_playNowBtn setting active");
			CA_1_playNowBtn.SetActive(true);
			CA_1_continueBtn.SetActive(false);

			pos = menu.transform.localPosition;
			pos.y = -240;
			menu.transform.localPosition = pos;

			// Check if campaign 2 is saved
			if(CheckCampaignSaved(1)) {
				Debug.Log("ShowOrHideUpsell; CA_1_playNowBtn setting in-active");
				CA_1_playNowBtn.SetActive(false);
				CA_1_continueBtn.SetActive(true);
			}
		}
		else {
			// An empty price from the purchase API falls back to 0.99 before it replaces the
			// [price] pattern in the CAMPAIGN2_BANNER_PRICE text.
			string price = ApiManager.PurchaseAPI.GetProductPrice("com.norvira.stratego.singleplayer.campaign2");
			if(price == string.Empty)
			{
				price = "0.99";
			}

			LanguageObject newParam = new LanguageObject(false, string.Empty, string.Empty);
			newParam.replacePattern = "[price]";
			newParam.replaceString = price;
			
			BannerPrice.gameObject.SetActive(true);
			BannerPrice.ShowTextWithIds("CAMPAIGN2_BANNER_PRICE", newParam);
		}

		// Check if campaign 1 is saved
		if(CheckCampaignSaved(0)) {
			// Campaign 0 needs no purchase, so its play or continue choice is made on every call,
			// bought or not.
			CA_0_playNowBtn.SetActive(false);
			CA_0_continueBtn.SetActive(true);
		}
		else {
			CA_0_playNowBtn.SetActive(true);
			CA_0_continueBtn.SetActive(false);
		}
	}

	public void UnlockCampaign1() {
		Debug.Log("UnlockClicked");
		// Disable Unlock button
		EnableUnlockButton (false);
		// The button stays disabled until PurchaseFailed re-enables it, or a successful purchase
		// hides it through CampaignBought.
		CampaignModel.Instance.BuyCampaign(1);
	}
	
	public void StartCampaign(int campaignNr) {
		// Set before the name is built, since the model's per-campaign lookups read
		// currCampaignId; for campaign 1 the name becomes Campaign_1_0.
		CampaignModel.Instance.currCampaignId = campaignNr;

		// Campaign_CampaignNumber_LevelNumber
		// Start with the first level (index 0)
		string campaignLevelName = "Campaign_" + CampaignModel.Instance.currCampaignId + "_0";
		
		Debug.Log ("loading level; campaignLevelName = " + campaignLevelName);
		
		if (OnLoadLevel != null) {
			OnLoadLevel.Invoke (campaignLevelName, true);
		}
	}

	public void ContinueCampaign(int campaignNr) {
		// Must come before the name, as LastPlayedCampaignLevel reads currCampaignId: campaign 1
		// with last level 4 gives Campaign_1_4. The menu offers continue only when that level is
		// not -1.
		CampaignModel.Instance.currCampaignId = campaignNr;

		// Campaign_CampaignNumber_LevelNumber
		string campaignLevelName = "Campaign_"+CampaignModel.Instance.currCampaignId+"_" + CampaignModel.Instance.LastPlayedCampaignLevel;
		
		if (OnLoadLevel != null) {
			OnLoadLevel.Invoke (campaignLevelName, true);
		}
	}
}
