/*
 * Runs the pre-battle formation picker. Picking a toggle builds a setup key from the unit amount
 * and the toggle index, and asks UnitSetupGenerator to lay out that setup. Once a unit swap
 * happens, the formation is marked custom and the reset button unlocks; reset rebuilds the
 * selected setup and restores its label. Starting the battle, or closing the menu, sends a
 * formation type string through OnStartBattle. A looping iTween pulse on the info text runs until
 * the first swap.
 */
#pragma warning disable 618
using UnityEngine;
using System.Collections;
using System.Xml.Serialization;
using UnityEngine.UI;

public class BattleFormationMenu : MenuBase
{
	public delegate void StartBattleDelegate(string formationType);
	public StartBattleDelegate OnStartBattle;
	
	public delegate void MainMenuClickedDelegate();
	public MainMenuClickedDelegate OnMainMenuClicked;

	public Image ResetButton;
	public Image ResetBlockImage;

	public MultiLanguageComponent[] BattleTypeList;

	public GameObject InfoText;

	public ToggleHandler toggleHander;

	
	string currFormation = string.Empty;
	/// <summary>
	/// Index of the selected toggle, or -1 once a unit swap has made the layout custom;
	/// GetFormationType maps -1 to CUSTOM.
	/// </summary>
	int currFormationId;
	/// <summary>
	/// Keeps the toggle index through swaps so ResetFormation can restore its label and id.
	/// </summary>
	int originalFormationId;
	
	bool _animateInfoText = true;
	bool _endedSmall = false;
	
	
	public void Show()
    {
		ApiManager.AnalyticsAPI.Track("Flow:SetupPicesMenu:Show",1);
		
		this.Open();


		// Removed first, so reopening the menu keeps a single handler.
		toggleHander.OnToggleClicked -= SelectedFormation;
		toggleHander.OnToggleClicked += SelectedFormation;
		// Selecting toggle 0 and calling SelectedFormation directly makes each opening start on
		// the first formation.
		toggleHander.SelectToggle(0);
		SelectedFormation(0);

		

		 
		for (int i = 0, imax = BattleTypeList.Length; i < imax; i++)
        {
			// Builds the same key as SelectedFormation: with a unit amount of 40, index 2 checks
			// "40_3".
			if (UnitSetupGenerator.Instance.CheckSetupCustom((int)GameModel.Instance.UnitAmount + "_" + (i+1)) == true)
            {
				BattleTypeList[i].ShowTextWithIds("CUSTOM");
			}
		}
		
		_endedSmall = false;
		_animateInfoText = true;
		AnimateInfoTextBigger();
	}
	/// <summary>
	/// Pulse loop: waits 0.8 s, grows to 1.05 over 0.2 s, then chains to AnimateInfoTextSmaller by
	/// message name on this object.
	/// </summary>
	void AnimateInfoTextBigger()
    {
		if (_animateInfoText == false)
        {
			return;			
		}
		
		Hashtable hash = new Hashtable();
		hash.Add("scale",new Vector3(1.05f,1.05f,1));
		hash.Add("time",0.2f);
		hash.Add("delay",0.8f);
		hash.Add("oncomplete","AnimateInfoTextSmaller");
		hash.Add("oncompletetarget",this.gameObject);
		hash.Add("easetype",iTween.EaseType.linear);
		
		iTween.ScaleTo(InfoText, hash);
	}
	
	/// <summary>
	/// After StopAnimatingInfoText, this still runs once to bring the text back to scale 1 and then
	/// sets _endedSmall; the chained AnimateInfoTextBigger then returns early, which ends the loop.
	/// </summary>
	void AnimateInfoTextSmaller()
    {
		if (_animateInfoText == false && _endedSmall == true)
        {
			return;
		}
		
		Hashtable hash = new Hashtable();
		hash.Add("scale",new Vector3(1,1,1));
		hash.Add("time",0.2f);
		hash.Add("oncomplete","AnimateInfoTextBigger");
		hash.Add("oncompletetarget",this.gameObject);
		hash.Add("easetype",iTween.EaseType.linear);
		
		iTween.ScaleTo(InfoText, hash);
		
		if (_animateInfoText == false)
        {
			_endedSmall = true;
		}
	}
	
	void StopAnimatingInfoText()
    {
		_animateInfoText = false;
	}
	
	public void SelectedFormation(int value)
    {
		currFormationId = value;
		originalFormationId = value;
		currFormation =  (int)GameModel.Instance.UnitAmount + "_" + (value + 1);
		
				

		
		// Half alpha plus the enabled block image show the reset button as inactive until
		// OnUnitSwapped.
		Color resetButtonColor = ResetButton.color;
		resetButtonColor.a = 0.5f;
		ResetButton.color = resetButtonColor;

		ResetBlockImage.enabled = true;


		UnitSetupGenerator.Instance.GenerateDefinedSetupForHuman(currFormation,false);

	}
	
	public void ResetFormation()
    {
		
		Color resetButtonColor = ResetButton.color;
		resetButtonColor.a = 0.5f;
		ResetButton.color = resetButtonColor;

		ResetBlockImage.enabled = true;

		
		// The label follows the toggle index: 1 and 4 are balanced, 2 and 5 aggressive, the rest
		// defensive, matching GetFormationType.
		string languageId = "DEFENSIVE";
		if (originalFormationId == 1 || originalFormationId == 4)
        {
			languageId = "BALANCED";
		}
        else if (originalFormationId == 2 || originalFormationId == 5)
        {
			languageId = "AGGRESSIVE";
		}
		
		BattleTypeList[originalFormationId].ShowTextWithIds(languageId);
		currFormationId = originalFormationId;

		// SelectedFormation passes false, this passes true; currFormation does not change between
		// them, so reset rebuilds the same setup.
		UnitSetupGenerator.Instance.GenerateDefinedSetupForHuman(currFormation,true);
	}
	
	/// <summary>
	/// Closing the menu starts the battle rather than going back.
	/// </summary>
	public override void ClosePressed()
    {
		BattleClicked();
	}
	
	string GetFormationType()
    {
		string formationType;
		
		// Example: index 4 gives "BALANCED_4"; -1 after a swap falls to default and gives CUSTOM.
		switch (currFormationId)
        {
			case 1:
			case 4:
				
				formationType = BattleFormationType.BALANCED + "_" + currFormationId;
				
				break;
			
			case 2:
			case 5:
				
				formationType = BattleFormationType.AGGRESSIVE + "_" + currFormationId;
				
				break;
			
			case 0:
			case 3:
				
				formationType = BattleFormationType.DEFENSIVE + "_" + currFormationId;
				
				break;
			default:
				
				formationType = BattleFormationType.CUSTOM;
				
				break;
			
			
		}
		
		return formationType;
	}
	
	public void BattleClicked()
    {
		
		
		string formationType = GetFormationType();
		
		
		ApiManager.AnalyticsAPI.Track("Flow:SetupPicesMenu:Battle:" + formationType,1);
		
		if (OnStartBattle != null)
        {
			OnStartBattle(formationType);
		}
		
		Close();
	}
	
	public void BackClicked()
    {
		ApiManager.AnalyticsAPI.Track("Flow:SetupPicesMenu:Close",1);
		
		OnMainMenuClicked();
	}
	
	public void OnUnitSwapped()
    {
		StopAnimatingInfoText();

		
		Color resetButtonColor = ResetButton.color;
		resetButtonColor.a = 1f;
		ResetButton.color = resetButtonColor;
		
		// The -1 check stops a second swap from indexing the list with -1.
		if (currFormationId != -1 && BattleTypeList[currFormationId] != null)
        {
			BattleTypeList[currFormationId].ShowTextWithIds("CUSTOM");
		}

		currFormationId = -1;

		ResetBlockImage.enabled = false;
	}
}
