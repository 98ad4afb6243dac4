/*
 * Horizontal snapping picker for a row of items in a ScrollRect. Start sizes the content and lays
 * the items out at a fixed pitch around its centre. While dragging, the nearest item is
 * brightened. On release the content snaps to that item, shows the checkmark and reports the
 * item's index. The methods share scratch fields such as i and amount.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollItemContent : MonoBehaviour
{

    public delegate void ScrollItemClickedDelegate(int toggleId);
    public ScrollItemClickedDelegate OnScrollItemClicked;
    public GameObject[] scrollItems;
    public ScrollRect scrollRect;
    public GameObject checkmark;

    public int itemDistance = 10;
    public int itemWidth = 100;
    private RectTransform scrollItemHolder;

    private float lastUpdatePos;
    private float startPos;
    private float displacement;
    private int closestItemId;
    private int newX;
    private Vector3 newPos;
    private int selectedId;
    private int amount;
    private int i;
    private GameObject currGameObject;
    private Image currImage;
    private Color currColor;

	// Use this for initialization
	void Awake ()
    {
        startPos = transform.localPosition.x;
    }

    void Start()
    {
        scrollItemHolder = GetComponent<RectTransform>();

        amount = scrollItems.Length;
        // Example with 7 items, width 100 and gap 10: 700 + 60 = 760, so the content is 760 + 380
        // = 1140 wide.
        int _holderWidth = itemWidth * amount + itemDistance * (amount - 1);
        scrollItemHolder.sizeDelta = new Vector2(_holderWidth + _holderWidth / 2, scrollItemHolder.sizeDelta.y);

        // Centres the row on 0: −380 + 50 = −330, and item i sits at −330 + 110·i, putting item 3
        // at 0. The i == 0 branch gives that same value.
        int _firstItemPos = -1 * (_holderWidth / 2) + itemWidth / 2;
        for (i = 0; i < amount; i++)
        {           
            currGameObject = scrollItems[i];

            if (i == 0)
            {
                Vector3 _newPos = currGameObject.transform.localPosition;
                _newPos.x = _firstItemPos;
                currGameObject.transform.localPosition = _newPos;
            }
            else
            {
                Vector3 _newPos = currGameObject.transform.localPosition;
                _newPos.x = _firstItemPos + (itemWidth + itemDistance) * i;
                currGameObject.transform.localPosition = _newPos;
            }
        }
    }

    public void OnBeginDrag()
    {
        checkmark.SetActive(false);
        // −1 matches no index, so every item drops to half alpha during the drag.
        ChangeItemAlpha(-1);
    }

    public void OnSwipeInput()
    {
        displacement = transform.localPosition.x - startPos;
        // Widening by half an item width before the int cast, which truncates toward zero, picks
        // the nearest slot. Example: 230 gives 280/110 → 2, and −230 gives −2.
        if (displacement > 0)
        {
            displacement = displacement + itemWidth / 2;
        }
        else
        {
            displacement = displacement - itemWidth / 2;
        }
        closestItemId = (int)(displacement / (itemWidth + itemDistance));

        //reverse order
        selectedId = 6 - (closestItemId + 3);

        // selectedId equals 3 − closestItemId, so slot 2 selects item 1 and slot −2 item 5.
        ChangeItemAlpha(selectedId);
    }

    public void OnEndDrag()
    {
        displacement = transform.localPosition.x - startPos;
        if (displacement > 0)
        {
            displacement = displacement + itemWidth / 2;
        }
        else
        {
            displacement = displacement - itemWidth / 2;
        }
        closestItemId = (int)(displacement / (itemWidth + itemDistance));

        // Snaps to the slot's exact offset and stops the ScrollRect's inertia so it does not drift
        // off it.
        newX = closestItemId * (itemWidth + itemDistance);
        newPos = transform.localPosition;
        newPos.x = newX;
        transform.localPosition = newPos;
        checkmark.SetActive(true);
        scrollRect.StopMovement();

        //reverse order
        selectedId = 6 - (closestItemId + 3);

        if (OnScrollItemClicked != null)
        {
            OnScrollItemClicked(selectedId);
        }

        ChangeItemAlpha(selectedId);
    }

    public void SelectItemOnPress(int itemId)
    {
        // Inverse of the 3 − slot mapping: pressing item 1 moves the content to slot 2, x = 220
        // with the numbers above.
        closestItemId = 6 - itemId - 3;
        newX = closestItemId * (itemWidth + itemDistance);
        newPos = transform.localPosition;
        newPos.x = newX;
        transform.localPosition = newPos;
        checkmark.SetActive(true);
        scrollRect.StopMovement();

        if (OnScrollItemClicked != null)
        {
            OnScrollItemClicked(itemId);
        }

        ChangeItemAlpha(itemId);
    }

    private void ChangeItemAlpha(int selectedId)
    {
        amount = scrollItems.Length;
        for (i = 0; i < amount; i++)
        {
            currGameObject = scrollItems[i];
            currImage = currGameObject.GetComponent<Image>();

            if (i == selectedId)
            {
                currColor = currImage.color;
                currColor.a = 1;
                currImage.color = currColor;
            }
            else
            {
                currColor = currImage.color;
                currColor.a = 0.5f;
                currImage.color = currColor;
            }
        }
    }

	// Update is called once per frame
	void Update ()
    {
	
	}
}
