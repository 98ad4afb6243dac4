/*
 * Button that shrinks to 90% on pointer down and returns to full scale on pointer up. Each event
 * is still passed to the base Button, so clicks and transitions keep working.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class StrategoButton : Button
{
    Vector3 _scaleDown = new Vector3(0.9f, 0.9f, 1f);

    // Use this for initialization
    void Awake()
    {

    }

    void Start()
    {

    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        this.transform.localScale = _scaleDown;
        base.OnPointerDown(eventData);

    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        this.transform.localScale = Vector3.one;
        base.OnPointerUp(eventData);
    }
}
