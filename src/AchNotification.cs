/*
 * Shows a banner each time AchManager reports a completed achievement, one banner at a time.
 * ReceivedNotification appends to a first-in-first-out list, and ShowNotificationFromQueue starts
 * the next banner only when none is showing. ShowSequence slides the banner in, holds it, slides
 * it out and then pulls the next item. The animation uses iTween hashtables on local positions and
 * scales.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class AchNotification : MonoBehaviour
{

    /// <summary>
    /// The banner rests off-screen at y 250 and slides to the origin while shown.
    /// </summary>
    Vector3 startPos = new Vector3(0, 250, 0);
    Vector3 targetPos = new Vector3(0, 0, 0);

    public Image bannerBlue;
    public Image bannerRed;
    public Image icon;
    public GameObject iconHolder;
    public Image check;
    public MultiLanguageComponent text;

    Vector3 oriTextScale;
    Vector3 oriCheckScale;
    private List<AchInfoObject> _achQueue;
    private bool _showing;

    /// <summary>True while a banner is shown, and so until the queue is empty.</summary>
    public bool Showing
    {
        get { return _showing; }
    }

    void Awake()
    {
        _achQueue = new List<AchInfoObject>();
        transform.localPosition = startPos;
        // AchManager.Instance must already exist here, or the subscription throws; OnDestroy
        // removes the handler again.
        AchManager.Instance.OnShowNotification += ReceivedNotification;
    }


    void Start()
    {

    }

    void OnDestroy()
    {
        AchManager.Instance.OnShowNotification -= ReceivedNotification;
    }

    void Update()
    {

    }

    private void ReceivedNotification(AchInfoObject achInfoObject)
    {
        Debug.Log("ShowNotification " + achInfoObject.id);
        _achQueue.Add(achInfoObject);
        ShowNotificationFromQueue();
    }

    void ShowNotificationFromQueue()
    {
        // The _showing check keeps banners one at a time, so a notification arriving mid-sequence
        // waits in the list.
        if (!_showing && _achQueue.Count > 0)
        {
            AchInfoObject achInfoObject = _achQueue[0];
            _achQueue.RemoveAt(0);
            text.ShowTextWithIds(achInfoObject.id);
            if(achInfoObject.icon != null)
            {
                icon.sprite = achInfoObject.icon.sprite;
            }
            else
            {
                Debug.LogError("NO SPRITE FOUND achievement id = " + achInfoObject.id);
            }

            SoundEngine.Instance.PlayAudio("AchievementUnlocked");

            // The red banner is used when the human plays player 1, and the blue one otherwise.
            if (GameModel.Instance.HumanPlayerId == GameConstants.PLAYER_1_ID)
            {
                bannerRed.gameObject.SetActive(true);
                bannerBlue.gameObject.SetActive(false);
            }
            else
            {
                bannerRed.gameObject.SetActive(false);
                bannerBlue.gameObject.SetActive(true);
            }

            Vector3 pos = iconHolder.transform.localPosition;
            // The icon starts at y 128 and springs down to -116 in SlideIn.
            pos.y = 128;
            iconHolder.transform.localPosition = pos;

            // The current scales are saved before collapsing to zero, so SlideIn can grow them
            // back.
            oriTextScale = text.transform.localScale;
            text.transform.localScale = new Vector3();

            oriCheckScale = check.transform.localScale;
            check.transform.localScale = new Vector3();
            StartCoroutine(ShowSequence());
        }
    }

    IEnumerator ShowSequence()
    {
        // StartCoroutine runs this up to the first yield at once, so _showing is already true by
        // the time ShowNotificationFromQueue returns.
        _showing = true;
        SlideIn(0.3f);
        // Each banner takes 4 seconds before the next starts: 3 seconds from the start of the
        // slide-in, then 1 second that covers the 0.3-second slide-out.
        yield return new WaitForSeconds(3);

        SlideOut(0.3f);
        yield return new WaitForSeconds(1);
        _showing = false;

        ShowNotificationFromQueue();
    }

    void SlideIn(float duration)
    {
        Hashtable posHash = new Hashtable();
        posHash.Add("position", targetPos);
        posHash.Add("time", duration);
        posHash.Add("islocal", true);
        posHash.Add("easetype", iTween.EaseType.easeOutSine);
        iTween.MoveTo(gameObject, posHash);

        // Staggered delays: the icon ends at 0.7 s (0.2 + 0.5), the text at 1.0 s (0.4 + 0.6) and
        // the check at 1.1 s (0.8 + 0.3), all inside the 3-second hold.
        Hashtable iconHash = new Hashtable();
        iconHash.Add("position", new Vector3(0, -116, 0));
        iconHash.Add("time", duration + 0.2f);
        iconHash.Add("delay", 0.2f);
        iconHash.Add("islocal", true);
        iconHash.Add("easetype", iTween.EaseType.spring);
        iTween.MoveTo(iconHolder, iconHash);

        Hashtable textHash = new Hashtable();
        textHash.Add("scale", oriTextScale);
        textHash.Add("time", duration + 0.3f);
        textHash.Add("delay", 0.4f);
        textHash.Add("islocal", true);
        textHash.Add("easetype", iTween.EaseType.easeOutElastic);
        iTween.ScaleTo(text.gameObject, textHash);

        Hashtable checkHash = new Hashtable();
        checkHash.Add("scale", oriCheckScale);
        checkHash.Add("time", duration);
        checkHash.Add("delay", 0.8f);
        checkHash.Add("islocal", true);
        checkHash.Add("easetype", iTween.EaseType.spring);
        iTween.ScaleTo(check.gameObject, checkHash);
    }

    void SlideOut(float duration)
    {
        // Only the banner itself moves back; the icon, text and check keep their shown state until
        // the next banner resets them.
        Hashtable posHash = new Hashtable();
        posHash.Add("position", startPos);
        posHash.Add("time", duration);
        posHash.Add("islocal", true);
        posHash.Add("easetype", iTween.EaseType.easeOutSine);
        iTween.MoveTo(gameObject, posHash);
    }
}
