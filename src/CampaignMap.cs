/*
 * Drives the scrollable campaign map. It mirrors CampaignModel level state onto the level buttons
 * and connecting lines, forwards button clicks to OnLevelClicked, and pans mapContent toward a
 * level with iTween. ResizeMap sets the scale for the orientation and recentres on _currentLevel,
 * which Show sets. AnimateCompletingLevel rolls buttons back to their old look, then a coroutine
 * replays the completion and unlocks the next level, or raises OnStartCredits after the last one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;


public class CampaignMap : MonoBehaviour
{
    public List<CampaignLevelButton> levelButtons;
    public List<CampaignLine> lineList;
    public Transform mapContent;
    public Image overlay;

    // Delegate
    public delegate void LevelClickedDelegate(int level);
    public LevelClickedDelegate OnLevelClicked;

    public delegate void StartCreditsDelegate();
    public StartCreditsDelegate OnStartCredits;

    // Delegate
    public delegate void MainMenuClickedDelegate();
    public MainMenuClickedDelegate OnMainMenuClicked;

    /// <summary>
    /// Level the flag sits on; set by Show and read by ResizeMap and CompleteLevelSequence.
    /// </summary>
    private int _currentLevel;

    // Use this for initialization
    void Start()
    {

        // Model events keep buttons in step when a level's completed or locked flag changes;
        // OnDestroy removes these handlers again.
        CampaignModel.Instance.OnCampaignLevelCompleted += LevelCompleted;
        CampaignModel.Instance.OnCampaignLevelLocked += LevelLocked;
        ResizeManager.OnResize += ResizeMap;
    }

    void ResizeMap()
    {
        if (mapContent != null && mapContent.gameObject != null)
        {
            // Stops the named pan tween and scroll inertia so neither moves the map after it is
            // re-placed. The scale is set before GetLevelPos, which reads it.
            iTween.StopByName(mapContent.gameObject, "CampaignMapAnimation");
        }
        GetComponent<ScrollRect>().StopMovement();

        if (ResizeManager.IsPortrait)
        {
            mapContent.localScale = new Vector3(2f, 2f, 2f);
            mapContent.transform.localPosition = GetLevelPos(_currentLevel);
        }
        else
        {
            mapContent.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            mapContent.transform.localPosition = GetLevelPos(_currentLevel);
        }
    }

    void OnDestroy()
    {
        CampaignModel.Instance.OnCampaignLevelCompleted -= LevelCompleted;
        CampaignModel.Instance.OnCampaignLevelLocked -= LevelLocked;
        ResizeManager.OnResize -= ResizeMap;
        for (int i = 0; i < levelButtons.Count; i++)
        {
            levelButtons[i].OnLevelClick -= LevelClicked;
        }
    }

    public void Show(int currentLevel, bool init = false)
    {
        mapContent.gameObject.SetActive(true);
        _currentLevel = currentLevel;
        // update map button state according to loaded campaignlevel state
        for (int i = 0; i < levelButtons.Count; i++)
        {
            // Each setter calls UpdateState, so the button is redrawn twice here.
            levelButtons[i].Completed = CampaignModel.Instance.GetCampaignLevelCompleted(i);
            levelButtons[i].Locked = CampaignModel.Instance.GetCampaignLevelLocked(i);
            // Removed first, so a map shown again still reports one click once.
            levelButtons[i].OnLevelClick -= LevelClicked;
            levelButtons[i].OnLevelClick += LevelClicked;
            if (i == _currentLevel)
            {
                levelButtons[i].ShowFlag(true);
            }
            else
            {
                levelButtons[i].ShowFlag(false);
            }
        }

        for (int i = 0; i < lineList.Count; i++)
        {
            // Line i joins levels i and i+1 and shows once level i+1 is unlocked, so levelButtons
            // needs at least one more entry than lineList.
            if (levelButtons[(i + 1)].Locked)
            {
                lineList[i].SetLineAlpha(0);
            }
            else
            {
                lineList[i].SetLineAlpha(1);
            }
        }

        ResizeMap();

        // init places the map at its origin, overriding the level position ResizeMap just set.
        if (init)
        {
            mapContent.transform.localPosition = Vector3.zero;
        }
        else
        {
            mapContent.transform.localPosition = GetLevelPos(_currentLevel);
        }
    }

    public void Hide()
    {
        mapContent.gameObject.SetActive(false);
    }

    public void NavigateTo(int level, float duration = 2f, float delay = 0f)
    {
        TweenTo(GetLevelPos(level), duration, delay);
    }


    // --------------------------------------------------
    public void LevelClicked(int level)
    {
        if (OnLevelClicked != null)
        {
            OnLevelClicked(level);
        }
    }

    public void MainMenuMenuClicked()
    {
        if (OnMainMenuClicked != null)
        {
            OnMainMenuClicked();
        }
    }


    // --------------------------------------------------
    void LevelCompleted(int level, bool completed)
    {
        levelButtons[level].Completed = completed;
    }

    void LevelLocked(int level, bool locked)
    {
        levelButtons[level].Locked = locked;
    }

    void TweenTo(Vector3 pos, float duration, float delay)
    {

        Hashtable iTweenParameters = new Hashtable();
        // The name lets ResizeMap stop this tween; isLocal makes position a localPosition,
        // matching GetLevelPos.
        iTweenParameters.Add("name", "CampaignMapAnimation");
        iTweenParameters.Add("time", duration);
        iTweenParameters.Add("delay", delay);
        iTweenParameters.Add("position", pos);
        iTweenParameters.Add("isLocal", true);
        iTweenParameters.Add("oncomplete", "TweenComplete");
        iTweenParameters.Add("oncompletetarget", gameObject);
        iTweenParameters.Add("easetype", iTween.EaseType.easeInOutCubic);
        iTween.MoveTo(mapContent.gameObject, iTweenParameters);
    }

    void TweenComplete()
    {
        Debug.Log("TweenComplete");
    }


    /// <returns>The level position used when animating the map</returns>
    /// <param name="level">Level.</param>
    private Vector3 GetLevelPos(int level)
    {
        // The viewport's top-right corner in this transform's local space, doubled, gives the
        // visible width and height.
        Vector3 topRight = transform.InverseTransformPoint(Camera.main.ViewportToWorldPoint(Vector3.one));
        float rectWidth = topRight.x * 2f;
        float rectHeight = topRight.y * 2f;

        // make scroll area exact
        float maxScrollAreaWidth = mapContent.GetComponent<RectTransform>().rect.width * mapContent.localScale.x - rectWidth;
        float maxScrollAreaHeight = mapContent.GetComponent<RectTransform>().rect.height * mapContent.localScale.y - rectHeight;

        // Half the scaled overflow minus a 10-unit margin bounds the move each way. Example: a
        // 2000-wide rect at scale 1.5 is 3000 wide; with 1000 visible the overflow is 2000 and the
        // bound 990.
        int halfMaxScreenWidth = Mathf.FloorToInt(maxScrollAreaWidth / 2f) - 10;
        int halfMaxScreenHeight = Mathf.FloorToInt(maxScrollAreaHeight / 2f) - 10;

        // The button position is negated and scaled so the content shifts opposite the button; a
        // button at x 800 gives -1200, clamped to -990.
        Vector3 localLevelPositionFlipped = new Vector3(
                        -levelButtons[level].transform.localPosition.x * mapContent.localScale.x,
                        -levelButtons[level].transform.localPosition.y * mapContent.localScale.y,
                        0);

        if (localLevelPositionFlipped.x > halfMaxScreenWidth)
        {
            localLevelPositionFlipped.x = halfMaxScreenWidth;
        }
        else if (localLevelPositionFlipped.x < -halfMaxScreenWidth)
        {
            localLevelPositionFlipped.x = -halfMaxScreenWidth;
        }

        if (localLevelPositionFlipped.y > halfMaxScreenHeight)
        {
            localLevelPositionFlipped.y = halfMaxScreenHeight;
        }
        else if (localLevelPositionFlipped.y < -halfMaxScreenHeight)
        {
            localLevelPositionFlipped.y = -halfMaxScreenHeight;
        }

        return localLevelPositionFlipped;
    }

    public void AnimateCompletingLevel(int level)
    {
        // Show has already drawn the new state from the model, so it is rolled back here for
        // CompleteLevelSequence to replay. The sequence animates _currentLevel, not level, so Show
        // must have used the same level.
        levelButtons[level].Completed = false;
        levelButtons[level].ShowFlag(false);

        if ((level + 1) < CampaignModel.Instance.GetCampaignLevelAmount())
        {
            levelButtons[level + 1].Locked = true;
            lineList[level].SetLineAlpha(0);
        }
        StartCoroutine(CompleteLevelSequence());

    }

    public void EnableScroll()
    {
        overlay.gameObject.SetActive(false);
    }

    /// <summary>
    /// true tints the overlay half-transparent black; false leaves it active but fully transparent.
    /// EnableScroll hides it again.
    /// </summary>
    public void DisableScroll(bool show)
    {
        overlay.gameObject.SetActive(true);
        if (show)
        {
            overlay.color = new Color(0f, 0f, 0f, 0.5f);
        }
        else
        {
            overlay.color = new Color(0f, 0f, 0f, 0f);
        }
    }

    IEnumerator CompleteLevelSequence()
    {
        // Timeline: the button turns red at 1 s; at 2 s the lines fade in and the 2 s pan starts;
        // at 3.8 s the next button unlocks. On the last level, credits start at 2.5 s.
        yield return new WaitForSeconds(1);
        levelButtons[_currentLevel].AnimateCompletingLevel();

        if ((_currentLevel + 1) < CampaignModel.Instance.GetCampaignLevelAmount())
        {
            yield return new WaitForSeconds(1);

            lineList[_currentLevel].FadeLinesIn();
            TweenTo(GetLevelPos(_currentLevel + 1), 2, 0);
            yield return new WaitForSeconds(1.8f);
            levelButtons[_currentLevel + 1].AnimateUnlockingLevel();
        }
        else
        {
            yield return new WaitForSeconds(1.5f);
            OnStartCredits();
        }

    }

    public bool IsShowing()
    {
        if (mapContent == null)
        {
            return false;
        }
        else
        {
            // activeInHierarchy is also false when a parent of mapContent is inactive.
            return mapContent.gameObject.activeInHierarchy;
        }
    }
}
