/*
 * Shows its GameObject only while campaign 1 is not bought and checks again on each
 * OnCampaignBought; it copies scaleObject's scale at wake-up and on every ResizeManager resize.
 */
using UnityEngine;

public class CampaignUpsellScript : MonoBehaviour
{
	public Transform scaleObject;

	void Awake()
	{
		ResizeManager.OnResize += OnResize;
		CampaignModel.Instance.OnCampaignBought += ShowOrHideUpsell;

		// Checked once at wake, since a purchase made before this object existed raised no event
		// it could hear.
		ShowOrHideUpsell(1); // Campaign 2

		OnResize();
	}

	void OnDestroy()
	{
		ResizeManager.OnResize -= OnResize;
		CampaignModel.Instance.OnCampaignBought -= ShowOrHideUpsell;
	}

	public void ShowOrHideUpsell(int campaignNr) {
		if(CampaignModel.Instance.AllowedToShowUpsell(campaignNr))
		{
			this.gameObject.SetActive(true);
		}
		else
		{
			this.gameObject.SetActive(false);
		}
	}

	void OnResize()
	{
		if(scaleObject != null)
		{
			transform.localScale = scaleObject.localScale;
		}
	}

	void Update () {
	}
}
