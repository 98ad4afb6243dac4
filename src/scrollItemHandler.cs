/*
 * ScrollRect that forwards drag start and end to the content's ScrollItemContent after its own
 * handling, so items dim while dragging and snap on release. Start replaces any assigned
 * scrollContent with the content's component.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class scrollItemHandler : ScrollRect
{
    public ScrollItemContent scrollContent;

    // Use this for initialization
    void Start()
    {
        scrollContent = this.content.GetComponent<ScrollItemContent>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
        scrollContent.OnEndDrag();
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);
        scrollContent.OnBeginDrag();
    }
}
