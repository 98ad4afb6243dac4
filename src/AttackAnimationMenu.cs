/*
 * Plays a timed battle cutscene between an attacking and a defending unit, then closes itself and
 * reports the battle result. ShowAttackAnimation spawns both unit visuals through StrategoUtil,
 * puts the human player's unit on the left and the other unit on the right, and starts coroutines
 * that run side by side: text reveals, the units' attack animations, a background fade and a
 * delayed close. The close shrinks the menu and, through an iTween completion callback, calls
 * ClosePressed. ClosePressed returns the units to ResourcePool, invokes OnMenuClosed with the
 * stored result array and resets the texts. Element 3 of the result array drives the backgrounds,
 * the result text and the animations.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Spine;

public class AttackAnimationMenu : MenuBase
{
    /// <summary>
    /// Invoked from ClosePressed with the same array that was passed to ShowAttackAnimation, after
    /// the unit visuals have been despawned.
    /// </summary>
    public MenuClosedDelegate OnMenuClosed;
    public delegate void MenuClosedDelegate( int[] result);

	/// <summary>
	/// Shown only when the initiator is player 1 and result[3] is 1, or when the initiator is
	/// player 2 and result[3] is 2; see SetBackgrounds.
	/// </summary>
	public GameObject redBg;
	public GameObject blueBg;
	public Image redLeftBg;
	public Image redRightBg;
	public Image blueLeftBg;
	public Image blueRightBg;
    public GameObject sunBeams;

    public MultiLanguageComponent leftUnitTxt;
    public MultiLanguageComponent leftRankTxt;

	public MultiLanguageComponent rightUnitTxt;
	public MultiLanguageComponent rightRankTxt;

	public MultiLanguageComponent vsTxt;
	public MultiLanguageComponent resultTxt;

	/// <summary>
	/// Set by SetBackgrounds to one left and one right colored background, chosen by which player
	/// is human. ShowWinnerBackground fades both of them through tweenOnUpdateCallBack.
	/// </summary>
	private Image _coloredLeftBg;
	private Image _coloredRightBg;
	
	/// <summary>
	/// Kept from ShowAttackAnimation so that later coroutines and ClosePressed can read it. This
	/// class only reads element 3, and it hands the whole array to OnMenuClosed.
	/// </summary>
	private int[] _result;

	/// <summary>
	/// Working colors for the fades. Each tween callback writes only the alpha of its own field and
	/// copies that field onto one Text, so each fade needs its own field. _color is shared by both
	/// colored backgrounds.
	/// </summary>
	private Color _rightTextColor = new Color(1f,1f,1f,1f);
	private Color _rightTextBottomColor = new Color(1f,1f,1f,1f);
	private Color _leftTextColor = new Color(1f,1f,1f,1f);
	private Color _leftTextBottomColor = new Color(1f,1f,1f,1f);
	private Color _color = new Color(1f,1f,1f,1f);
	
    public void Show()
    {
        Open();       
    }

    public override void Close()
    {
        base.Close();       
    }

    /// <summary>
    /// Runs as the iTween completion of the close shrink in CloseAttackMenu. Every
    /// SkeletonAnimation under this menu is a spawned unit visual. Each one is reset to its setup
    /// pose and has its coroutines stopped before it goes back to ResourcePool, so a reused visual
    /// comes back idle. The callback fires before ResetGameObjects and Close.
    /// </summary>
    public override void ClosePressed()
    {
		UnitAnimationScript unitAnimationScript;
		
		SkeletonAnimation[] skeletonAnimationComponents = gameObject.GetComponentsInChildren<SkeletonAnimation>();
		
		for (int i = 0; i < skeletonAnimationComponents.Length; i++) {
			unitAnimationScript = skeletonAnimationComponents[i].GetComponent<UnitAnimationScript>();
			unitAnimationScript.SetToSetupPose();
            unitAnimationScript.StopAllCoroutines();
			ResourcePool.Instance.Despawn(skeletonAnimationComponents[i].gameObject);
		}
	
		if (OnMenuClosed != null) {
			OnMenuClosed(_result);
		}
		
		// Hides the right and middle texts and turns the left texts back to opaque white, because
		// ShowRightTextAnimation fades the left texts to alpha 0 and nothing else restores them.
		ResetGameObjects();

        // Stops this menu's timed coroutines that have not finished yet, so none of them fires
        // after the menu is closed.
        StopAllCoroutines();

        Close();
    }
	
	/// <summary>
	/// Reads result[3], so the result array needs at least four elements. The unit owned by the
	/// human player goes on the left, mirrored, with its texts shown at once. The other unit goes
	/// on the right, plays an appear animation with a sound, and has its texts revealed by
	/// ShowRightTextAnimation. For example, if the enemy attacks, the defender belongs to the human
	/// player and is placed on the left.
	/// </summary>
	public void ShowAttackAnimation(UnitScript initiatingUnit, UnitScript recievingUnit, int[] result)
	{
        Show();

        GameObject unit;
        // Unit visuals are placed in the menu's local space at scale 107; the left and right
        // positions differ only in x.
        Vector3 unitLocalScale = new Vector3(107, 107, 1);
        Vector3 localPosLeft = new Vector3(-246, -68, -10);
        Vector3 localPosRight = new Vector3(249, -68, -10);
        Vector3 tempLocalScale;
        bool initiatingIsHumanPlayer = false;
		
		// Must be set before SetBackgrounds runs, because SetBackgrounds reads _result[3].
		_result = result;
		SetBackgrounds(initiatingUnit, recievingUnit);
		
		if (initiatingUnit.infoObject.playerId == GameModel.Instance.HumanPlayerId)
		{
			initiatingIsHumanPlayer = true;
		}


        if (initiatingUnit != null)
        {
            unit = StrategoUtil.GetUnit(initiatingUnit.infoObject.rank, initiatingUnit.infoObject.color, false);
            unit.transform.parent = menu.transform;
            unit.transform.localScale = unitLocalScale;
            unit.GetComponent<UnitAnimationScript>().SetToSetupPose();

			if (initiatingIsHumanPlayer) {
				unit.transform.localPosition = localPosLeft;
				tempLocalScale = unit.transform.localScale;
				// Negating the x scale mirrors the left unit horizontally, giving it a scale of
				// (-107, 107, 1).
				tempLocalScale.x *= -1;
				unit.transform.localScale = tempLocalScale;
				
				leftUnitTxt.ShowTextWithIds("UNIT_" + initiatingUnit.infoObject.rank, new LanguageObject(true, string.Empty, string.Empty));

                // Bombs, flags and spies get an empty rank line. Every other rank shows its label
                // from StrategoUtil.GetRankLabel through the [rankid] placeholder.
                if (initiatingUnit.infoObject.rank != StrategoConstants.BOMB_RANK && initiatingUnit.infoObject.rank != StrategoConstants.FLAG_RANK && initiatingUnit.infoObject.rank != StrategoConstants.SPY_RANK)
                {
                    leftRankTxt.ShowTextWithIds("RANK_ID", new LanguageObject(true, "[rankid]", StrategoUtil.GetRankLabel(initiatingUnit.infoObject.rank)));
                }
                else
                {
                    leftRankTxt.ShowText(string.Empty, null);
                }

			}
			else {
				unit.transform.localPosition = localPosRight;
				// The right unit appears over 0.53 s, the same delay ShowRightTextAnimation waits
				// before it shows the right texts.
				unit.GetComponent<UnitAnimationScript>().AppearAnimation(0.53f);
				SoundEngine.Instance.PlayAudio("BattleUnitMeetsUnit");
				StartCoroutine(ShowRightTextAnimation(initiatingUnit.infoObject.rank));
				
				rightUnitTxt.ShowTextWithIds("UNIT_" + initiatingUnit.infoObject.rank, new LanguageObject(true, string.Empty, string.Empty));
				
				if (initiatingUnit.infoObject.rank != StrategoConstants.BOMB_RANK && initiatingUnit.infoObject.rank != StrategoConstants.FLAG_RANK && initiatingUnit.infoObject.rank != StrategoConstants.SPY_RANK)
                {
					rightRankTxt.ShowTextWithIds("RANK_ID", new LanguageObject(true, "[rankid]", StrategoUtil.GetRankLabel(initiatingUnit.infoObject.rank)));
				}
                else
                {
                    rightRankTxt.ShowText(string.Empty, null);
				}
			}
			// Both units receive the same result[3]. Each call passes its own initiator flag and
			// the rank pair in own-rank-then-enemy-rank order.
			StartCoroutine(DelayedAttackAnimation(unit, result[3], true, initiatingUnit.infoObject.rank, recievingUnit.infoObject.rank));
		}
		if (recievingUnit != null)
        {
            unit = StrategoUtil.GetUnit(recievingUnit.infoObject.rank, recievingUnit.infoObject.color, false);
            unit.transform.parent = menu.transform;
            unit.transform.localScale = unitLocalScale;
            unit.GetComponent<UnitAnimationScript>().SetToSetupPose();

			if (!initiatingIsHumanPlayer) {
				unit.transform.localPosition = localPosLeft;
				tempLocalScale = unit.transform.localScale;
				tempLocalScale.x *= -1;
				unit.transform.localScale = tempLocalScale;
				
				leftUnitTxt.ShowTextWithIds("UNIT_" + recievingUnit.infoObject.rank, new LanguageObject(true, string.Empty, string.Empty));
				
				if (recievingUnit.infoObject.rank != StrategoConstants.BOMB_RANK && recievingUnit.infoObject.rank != StrategoConstants.FLAG_RANK && recievingUnit.infoObject.rank != StrategoConstants.SPY_RANK)
                {
					leftRankTxt.ShowTextWithIds("RANK_ID", new LanguageObject(true, "[rankid]", StrategoUtil.GetRankLabel(recievingUnit.infoObject.rank)));
				}
                else
                {
                    leftRankTxt.ShowText(string.Empty, null);
				}
				
			} else {
				unit.transform.localPosition = localPosRight;
				unit.GetComponent<UnitAnimationScript>().AppearAnimation(0.53f);
				SoundEngine.Instance.PlayAudio("BattleUnitMeetsUnit");
				StartCoroutine(ShowRightTextAnimation(recievingUnit.infoObject.rank));
				
				rightUnitTxt.ShowTextWithIds("UNIT_" + recievingUnit.infoObject.rank, new LanguageObject(true, string.Empty, string.Empty));
				
					if (recievingUnit.infoObject.rank != StrategoConstants.BOMB_RANK && recievingUnit.infoObject.rank != StrategoConstants.FLAG_RANK && recievingUnit.infoObject.rank != StrategoConstants.SPY_RANK)
                    {
					rightRankTxt.ShowTextWithIds("RANK_ID", new LanguageObject(true, "[rankid]", StrategoUtil.GetRankLabel(recievingUnit.infoObject.rank)));
				}
                else
                {
                    rightRankTxt.ShowText(string.Empty, null);
				}
			}
			StartCoroutine(DelayedAttackAnimation(unit, result[3], false, recievingUnit.infoObject.rank, initiatingUnit.infoObject.rank));
			// Schedules the menu's close 2.3 s after this call.
			StartCoroutine(CloseAttackMenu());
		}
		// Starts the VS and result text timeline, which depends only on the initiator and
		// result[3].
		StartCoroutine(ShowTextAnimation(initiatingUnit, result[3]));
	}
	
	/// <summary>
	/// Waits the given delay in seconds, then plays the named sound through SoundEngine.
	/// </summary>
	IEnumerator PlayUnitBattleSound(string soundName, float delay) {
		yield return new WaitForSeconds(delay);
		Debug.Log("PlayUnitBattleSound soundName= "+soundName);
		SoundEngine.Instance.PlayAudio(soundName);
	}
	
	/// <summary>
	/// Turns off all four side backgrounds, then turns on one left and one right: red left and blue
	/// right when player 1 is human, otherwise blue left and red right. iTween.Stop on this object
	/// ends any value tween still running from an earlier battle, so a leftover fade cannot
	/// overwrite the opaque colors set here.
	/// </summary>
	private void SetBackgrounds(UnitScript initiatingUnit, UnitScript recievingUnit)
	{
		// Example: if the initiator is player 2 and result[3] is 2, redBg is shown; if result[3]
		// is 0, it stays hidden.
		if ((initiatingUnit.infoObject.playerId == GameConstants.PLAYER_1_ID && _result[3] == 1) || (initiatingUnit.infoObject.playerId == GameConstants.PLAYER_2_ID && _result[3] == 2)) {
			redBg.SetActive(true);
		} else {
			redBg.SetActive(false);
		}
		
		redLeftBg.gameObject.SetActive(false);
		blueLeftBg.gameObject.SetActive(false);
		redRightBg.gameObject.SetActive(false);
		blueRightBg.gameObject.SetActive(false);
		
		if (GameModel.Instance.HumanPlayerId == GameConstants.PLAYER_1_ID)
		{
			_coloredLeftBg = redLeftBg;
			_coloredRightBg = blueRightBg;
		}
		else
		{
			_coloredLeftBg = blueLeftBg;
			_coloredRightBg = redRightBg;
		}
		
		iTween.Stop(gameObject);
		_coloredLeftBg.color = new Color(1,1,1,1f);
		_coloredLeftBg.gameObject.SetActive(true);
		
		_coloredRightBg.color = new Color(1,1,1,1f);
		_coloredRightBg.gameObject.SetActive(true);
	}
	
	private void ResetGameObjects()
	{
		vsTxt.gameObject.SetActive(false);
		rightUnitTxt.gameObject.SetActive(false);
		rightRankTxt.gameObject.SetActive(false);
		resultTxt.gameObject.SetActive(false);
		
		leftUnitTxt.GetComponent<Text>().color = new Color(1,1,1,1);
		leftRankTxt.GetComponent<Text>().color = new Color(1,1,1,1);
	}

	/// <summary>
	/// At 0.76 s the unit's battle animation starts. 0.9 s later, about 1.66 s after the menu
	/// opened, the winner background step runs. Both units start this coroutine, so
	/// ShowWinnerBackground is reached once per unit.
	/// </summary>
	private IEnumerator DelayedAttackAnimation(GameObject unitGO, int result, bool initiator, int currentRank, int enemyRank)
	{
		yield return new WaitForSeconds(0.76f);
		unitGO.GetComponent<UnitAnimationScript>().SetAnimation(result, initiator, currentRank, enemyRank);
		yield return new WaitForSeconds(0.9f); // animation time of unitappears
		ShowWinnerBackground();
	}

	/// <summary>
	/// At 0.2 s the VS text grows from zero scale to full size in 0.23 s with an overshooting ease.
	/// At 1.7 s the result text appears the same way, over 0.2 s.
	/// </summary>
	private IEnumerator ShowTextAnimation(UnitScript initiatingUnit, int result)
	{
		yield return new WaitForSeconds(0.2f);
		
		vsTxt.gameObject.SetActive(true);
        vsTxt.ShowTextWithIds("VS", null);

		vsTxt.transform.localScale = new Vector3(0,0,1);
		Hashtable hashTable = new Hashtable(); 
		hashTable.Add("scale", Vector3.one); 
		hashTable.Add("time", 0.23f);
		hashTable.Add("easetype", iTween.EaseType.easeOutBack);
		iTween.ScaleTo(vsTxt.gameObject, hashTable);
		
		yield return new WaitForSeconds(1.5f);
		
		resultTxt.gameObject.SetActive(true);
		
		// A result of 0 gives result_0. Otherwise the key is result_1 when the initiator is human
		// and result[3] is 1, or when the initiator is not human and result[3] is 2; every other
		// case gives result_2. Example: the enemy initiates and result[3] is 2, which gives
		// result_1.
		if (result == 0) {
            resultTxt.ShowTextWithIds("result_" + result, null);
		} else if ((initiatingUnit.infoObject.playerId == GameModel.Instance.HumanPlayerId && _result[3] == 1) || (initiatingUnit.infoObject.playerId != GameModel.Instance.HumanPlayerId && _result[3] == 2)) {
            resultTxt.ShowTextWithIds("result_" + 1, null);
		} else  {
            resultTxt.ShowTextWithIds("result_" + 2, null);
		}
		
		resultTxt.transform.localScale = new Vector3(0,0,1);
		hashTable = new Hashtable(); 
		hashTable.Add("scale", Vector3.one); 
		hashTable.Add("time", 0.20f);
		hashTable.Add("easetype", iTween.EaseType.easeOutBack);
		iTween.ScaleTo(resultTxt.gameObject, hashTable);
	}
	
	/// <summary>
	/// At 0.53 s the right texts appear fully transparent, and the unit name fades in over 0.23 s.
	/// 0.33 s later the rank line fades in while it slides down 45 units back to its layout
	/// position. At about 1.61 s all four side texts fade out together.
	/// </summary>
	private IEnumerator ShowRightTextAnimation(int rank)
	{
		yield return new WaitForSeconds(0.53f);
		
		rightUnitTxt.gameObject.SetActive(true);
		rightRankTxt.gameObject.SetActive(true);
		
		rightUnitTxt.ShowTextWithIds("UNIT_" + rank, new LanguageObject(true, string.Empty, string.Empty));
		_rightTextColor.a = 0;
		rightUnitTxt.GetComponent<Text>().color = _rightTextColor;
		
		if (rank != StrategoConstants.BOMB_RANK && rank != StrategoConstants.FLAG_RANK && rank != StrategoConstants.SPY_RANK)
        {
			rightRankTxt.ShowTextWithIds("RANK_ID", new LanguageObject(true, "[rankid]", StrategoUtil.GetRankLabel(rank)));
		}
		else
        {
            rightRankTxt.ShowText(string.Empty, null);
		}
		_rightTextBottomColor.a = 0;
		rightRankTxt.GetComponent<Text>().color = _rightTextBottomColor;
                
		// The onupdate string names the callback method that iTween calls each frame with the
		// tweened value, so renaming a callback breaks its fade.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.23f, "onupdatetarget", this.gameObject, "onupdate", "tweenRightTextOnUpdateCallBack", "easetype", iTween.EaseType.linear));
		yield return new WaitForSeconds(0.33f);
		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.23f, "onupdatetarget", this.gameObject, "onupdate", "tweenRightTextBottomOnUpdateCallBack", "easetype", iTween.EaseType.linear));
		
		// The rank text is lifted 45 units and then tweened back to oriPos, so it ends where the
		// layout put it.
		Vector3 oriPos = rightRankTxt.transform.localPosition;
		Vector3 newPos = rightRankTxt.transform.localPosition;
		newPos.y += 45;
		rightRankTxt.transform.localPosition = newPos;
		Hashtable hashTable = new Hashtable();
		hashTable.Add("position", oriPos);
		hashTable.Add("time", 0.23f);
		hashTable.Add("islocal", true);
		hashTable.Add("ease", iTween.EaseType.linear);
		iTween.MoveTo(rightRankTxt.gameObject, hashTable);
		
		yield return new WaitForSeconds(0.75f);
		iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 0.23f, "onupdatetarget", this.gameObject, "onupdate", "tweenRightTextOnUpdateCallBack", "easetype", iTween.EaseType.linear));
		iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 0.23f, "onupdatetarget", this.gameObject, "onupdate", "tweenRightTextBottomOnUpdateCallBack", "easetype", iTween.EaseType.linear));
		
		iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 0.23f, "onupdatetarget", this.gameObject, "onupdate", "tweenLeftTextOnUpdateCallBack", "easetype", iTween.EaseType.linear));
		iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 0.23f, "onupdatetarget", this.gameObject, "onupdate", "tweenLeftTextBottomOnUpdateCallBack", "easetype", iTween.EaseType.linear));
	}
	
	/// <summary>
	/// Callbacks for the alpha tweens above: each one writes the new alpha into its own color field
	/// and applies that field to one Text.
	/// </summary>
	private void tweenRightTextOnUpdateCallBack(float newValue)
	{
		_rightTextColor.a = newValue;
		rightUnitTxt.GetComponent<Text>().color = _rightTextColor;
	}
	
	private void tweenRightTextBottomOnUpdateCallBack(float newValue)
	{
		_rightTextBottomColor.a = newValue;
		rightRankTxt.GetComponent<Text>().color = _rightTextBottomColor;
	}
	
	private void tweenLeftTextOnUpdateCallBack(float newValue)
	{
		_leftTextColor.a = newValue;
		leftUnitTxt.GetComponent<Text>().color = _leftTextColor;
	}
	
	private void tweenLeftTextBottomOnUpdateCallBack(float newValue)
	{
		_leftTextBottomColor.a = newValue;
		leftRankTxt.GetComponent<Text>().color = _leftTextBottomColor;
	}
	
	/// <summary>
	/// After 2.3 s the whole menu shrinks to zero in 0.15 s, and the completion callback names
	/// ClosePressed, which does the teardown. The disappear sound plays as the shrink starts.
	/// </summary>
	private IEnumerator CloseAttackMenu()
	{
		yield return new WaitForSeconds(2.3f);
		Hashtable hashTable = new Hashtable(); 
		hashTable.Add("scale", new Vector3(0f,0f,1f)); 
		hashTable.Add("time", 0.15f);
		hashTable.Add("oncomplete", "ClosePressed");
		hashTable.Add("oncompletetarget", this.gameObject);
		hashTable.Add("easetype", iTween.EaseType.easeInBack);
		iTween.ScaleTo(menu, hashTable);
		
		SoundEngine.Instance.PlayAudio("BattleUnitDisappears");
	}
	
	/// <summary>
	/// When result[3] is 0, the colored backgrounds stay opaque. Otherwise both fade from 1 to 0
	/// over 0.3 s. The close is scheduled in either case.
	/// </summary>
	private void ShowWinnerBackground()
	{
		if (_result[3] != 0) {
			_color.a = 1;
			iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 0.30f, "onupdatetarget", this.gameObject, "onupdate", "tweenOnUpdateCallBack", "easetype", iTween.EaseType.linear));
		}
		StartCoroutine(CloseAttackMenu());
	}
	
	/// <summary>
	/// Both colored backgrounds share _color, so they fade in step.
	/// </summary>
	private void tweenOnUpdateCallBack(float newValue)
	{
		_color.a = newValue;
		_coloredLeftBg.color = _color;
		_coloredRightBg.color = _color;
	}
}
