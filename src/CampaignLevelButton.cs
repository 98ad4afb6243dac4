/*
 * Acts as a campaign map Button whose GameObject name is its level number. It shows one of three
 * child images (brown when locked, red when completed, blue otherwise) plus a flag child, and
 * reports clicks on unlocked levels through OnLevelClick. The Locked and Completed setters redraw
 * through UpdateState. The two Animate methods instead swap images with iTween scale-ups and set
 * the state fields directly.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CampaignLevelButton : Button
{
    public delegate void LevelClickDelegate(int level);
    /// <summary>
    /// Raised on pointer up with the level parsed from the name, only while the button is unlocked.
    /// </summary>
    public LevelClickDelegate OnLevelClick;

    private Transform _imageRed;
    private Transform _imageBrown;
    private Transform _imageBlue;
    private Transform _imageFlag;
    private bool _locked;
    private bool _completed;
    private int _level;
    /// <summary>
    /// Pressed scale for the red and blue images; z stays 1 so only width and height shrink.
    /// </summary>
    private Vector3 _scaleDown = new Vector3(0.9f, 0.9f, 1);

    private void Awake()
    {
        // The GameObject name must be a plain integer such as "3"; anything else makes int.Parse
        // throw.
        _level = int.Parse(name);
        if (!_imageFlag)
        {
            _imageFlag = transform.FindChild("Flag");
        }
        // The flag starts hidden; ShowFlag or the unlock animation turns it on.
        _imageFlag.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public bool Locked
    {

        get
        {
            return _locked;
        }

        set
        {
            _locked = value;
            UpdateState();
        }
    }

    public bool Completed
    {

        get
        {
            return _completed;
        }

        set
        {
            _completed = value;
            UpdateState();
        }
    }

    /// <summary>
    /// Child images are looked up on first use and cached. Locked wins over Completed: a locked
    /// level shows brown even when completed is true.
    /// </summary>
    void UpdateState() {
        if (!_imageRed)
        {
            _imageRed = transform.FindChild("ImageRed");
        }

        if (!_imageBrown)
        {
            _imageBrown = transform.FindChild("ImageBrown");
        }

        if (!_imageBlue)
        {
            _imageBlue = transform.FindChild("ImageBlue");
        }

        if (_locked)
        {
            _imageRed.gameObject.SetActive(false);
            _imageBlue.gameObject.SetActive(false);
            _imageBrown.gameObject.SetActive(true);
        }
        else
        {
            if (_completed)
            {
                _imageRed.gameObject.SetActive(true);
                _imageBlue.gameObject.SetActive(false);
                _imageBrown.gameObject.SetActive(false);
            }
            else
            {
                _imageRed.gameObject.SetActive(false);
                _imageBlue.gameObject.SetActive(true);
                _imageBrown.gameObject.SetActive(false);
            }
        }
    }

    public void ShowFlag(bool show) {
        if (!_imageFlag)
        {
            _imageFlag = transform.FindChild("Flag");
        }
        _imageFlag.gameObject.SetActive(show);

    }

    /// <summary>
    /// Uses the image fields cached by UpdateState, so Locked or Completed must have been set
    /// first. The red image grows from zero to full size over half a second, and _completed is set
    /// without a redraw.
    /// </summary>
    public void AnimateCompletingLevel() {
        _imageBlue.gameObject.SetActive(false);
        _imageRed.gameObject.SetActive(true);
        _imageRed.transform.localScale = new Vector3(0f, 0f, 1f);
        Hashtable codeHolderRedOnComplete = new Hashtable();
        codeHolderRedOnComplete.Add("scale", new Vector3(1f, 1f, 1f));
        codeHolderRedOnComplete.Add("time", 0.5f);
        codeHolderRedOnComplete.Add("easetype", iTween.EaseType.easeOutBack);
        iTween.ScaleTo(_imageRed.gameObject, codeHolderRedOnComplete);
        _completed = true;
    }

    public void AnimateUnlockingLevel()
    {
        _imageBrown.gameObject.SetActive(false);
        _imageBlue.gameObject.SetActive(true);
        _imageBlue.transform.localScale = new Vector3(0f, 0f, 1f);
        Hashtable codeHolderBlueOnComplete = new Hashtable();
        codeHolderBlueOnComplete.Add("scale", new Vector3(1f, 1f, 1f));
        codeHolderBlueOnComplete.Add("time", 0.5f);
        codeHolderBlueOnComplete.Add("easetype", iTween.EaseType.easeOutBack);
        iTween.ScaleTo(_imageBlue.gameObject, codeHolderBlueOnComplete);
        if (!_imageFlag)
        {
            _imageFlag = transform.FindChild("Flag");
        }
        _imageFlag.gameObject.SetActive(true);
        // The flag starts its 0.3 s grow after a 0.3 s delay, finishing at 0.6 s, just after the
        // blue image's 0.5 s tween.
        _imageFlag.transform.localScale = new Vector3(0f, 0f, 1f);
        Hashtable codeHolderFlagOnComplete = new Hashtable();
        codeHolderFlagOnComplete.Add("scale", new Vector3(1f, 1f, 1f));
        codeHolderFlagOnComplete.Add("time", 0.3f);
        codeHolderFlagOnComplete.Add("delay", 0.3f);
        codeHolderFlagOnComplete.Add("easetype", iTween.EaseType.easeOutBack);
        iTween.ScaleTo(_imageFlag.gameObject,codeHolderFlagOnComplete);
        _locked = false;
    }


    public override void OnPointerDown(PointerEventData eventData)
    {
        _imageRed.localScale = _scaleDown;
        _imageBlue.localScale = _scaleDown;
        base.OnPointerDown(eventData);
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        _imageRed.localScale = Vector3.one;
        _imageBlue.localScale = Vector3.one;
        base.OnPointerUp(eventData);
        // Full scale is restored even on a locked button, but only an unlocked one reports its
        // level.
        if (!_locked)
        {
            if (OnLevelClick != null)
            {
                OnLevelClick(_level);
            }
        }
    }

}
