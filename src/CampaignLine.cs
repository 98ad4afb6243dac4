/*
 * Holds the line images joining two map levels and sets their alpha, either at once or through a
 * four-second linear iTween that drives tweenOnUpdateCallBack.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


public class CampaignLine : MonoBehaviour
{
    public List<Image> lines;
    private Color _color = new Color(1f, 1f, 1f, 0);


    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetLineAlpha(int alphaValue)
    {
        for (int i = lines.Count, j = 0; j < i; j++)
        {
            lines[j].color = new Color(1f, 1f, 1f, alphaValue);
        }
    }

    public void FadeLinesIn() {
        Debug.Log("CampaignLine; FadeLinesIn called");
        SetLineAlpha(0);

        StartTween();

    }

    void StartTween()
    {
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0f, "to", 2f, "time", 4f, "onupdatetarget", gameObject,
            "onupdate", "tweenOnUpdateCallBack", "easetype", iTween.EaseType.linear));
    }


    /// <summary>
    /// iTween calls this by name each frame with the tweened value, which rises from 0 to 2, and it
    /// is applied as alpha to every line.
    /// </summary>
    private void tweenOnUpdateCallBack(float newValue)
    {
        _color.a = newValue;
        for (int i = lines.Count, j = 0; j < i; j++)
        {
            lines[j].color = _color;
        }
    }
}
