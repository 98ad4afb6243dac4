/*
 * Drives one unit on the board. On wake it finds the GridScript among its children and spawns a
 * rank label from the pool, parenting it to the unit. The unit's position is kept in both the
 * GridScript and infoObject, and SetGridPos updates the two together. ShowUnit and HideUnit switch
 * between the unit's sprite with its rank label and a colour-specific hidden icon, so infoObject
 * must be set before either runs.
 */
using UnityEngine;

public class UnitScript : MonoBehaviour
{
    public delegate void UnitClickedDelegate(UnitScript clickedUnit, bool clicked);

    public UnitClickedDelegate OnUnitClicked;

    public bool blocked;
    public UnitInfoObject infoObject;

    public int MovesVisible;

    private GridScript _gridScript;

    public FieldUnitLabelSprite fieldUnitLabel;

    private int _rank;

    void Awake()
    {
        _gridScript = GetComponentInChildren<GridScript>();
        if (!_gridScript)
        {
            Debug.LogError("UnitScript; Awake; couldn't find GridScript on unit " + name);
        }

        fieldUnitLabel = ResourcePool.Instance.Spawn("FieldUnitLabelSprite").GetComponent<FieldUnitLabelSprite>();
        fieldUnitLabel.transform.SetParent(transform, false);
    }

    public void SetRank(int rank)
    {
        _rank = rank;

        fieldUnitLabel.ShowRank(_rank);
    }

    // Use this for initialization
    void Start () {


    }
    
    // Update is called once per frame
    void Update () 
    {

	}

    /// <summary>
    /// Forwards a touch to the click handler, skipping when none is subscribed; the second argument
    /// is always true here.
    /// </summary>
    public void OnTouch()
    {
        if (OnUnitClicked != null)
        {
            OnUnitClicked(this, true);
        }
    }

    public Vector2 GetGridPos()
    {
        return new Vector2(_gridScript.gridX, _gridScript.gridY);
    }

    public void SetGridPos(int gridX, int gridY)
    {
        _gridScript.gridX = gridX;
        _gridScript.gridY = gridY;
        infoObject.x = gridX;
        infoObject.y = gridY;
    }
        
    public void ShowUnit()
    {
        gameObject.transform.FindChild("unit_spine").GetComponent<Renderer>().enabled = true;
        // The child name is built from the colour, e.g. "hidden_icon_red" for a red unit.
        gameObject.transform.FindChild("hidden_icon_" + infoObject.color).GetComponent<Renderer>().enabled = false;

        fieldUnitLabel.ShowRank(_rank);
    }

    public void HideUnit()
    {
        gameObject.transform.FindChild("unit_spine").GetComponent<Renderer>().enabled = false;
        gameObject.transform.FindChild("hidden_icon_" + infoObject.color).GetComponent<Renderer>().enabled = true;

        fieldUnitLabel.HideRank();
    }
}
