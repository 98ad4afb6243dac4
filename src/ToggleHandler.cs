/*
 * Radio-style group: SelectToggle marks the ToggleScript with the given id as selected, dims the
 * others, and notifies OnToggleClicked.
 */
using UnityEngine;

public class ToggleHandler : MonoBehaviour
{

    public delegate void ToggleClickedDelegate(int toggleId);
    public ToggleClickedDelegate OnToggleClicked;
    public GameObject[] toggleList;
    public int SelectedOnStartId = 0;

    private int currentValue = -1;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// currentValue starts at −1, so the first call always proceeds. A repeat of the current value
    /// returns early without firing the callback. Items are matched by toggleId, not by array
    /// position.
    /// </summary>
    public void SelectToggle(int value)
    {
        if(currentValue == value)
        {
            return;
        }

        if (OnToggleClicked != null)
        {
            OnToggleClicked(value);
		}

        int _length = toggleList.Length;
        currentValue = value;
        for (int i = 0; i < _length; i++)
        {
            ToggleScript _ts = toggleList[i].GetComponent<ToggleScript>();
            if (_ts.toggleId == value)
            {
                _ts.Select();
            }
            else
            {
                _ts.Deselect();
            }
        }
    }
}
