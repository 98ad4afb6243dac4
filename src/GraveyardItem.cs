/*
 * Shows one rank's losses in a graveyard: a unit visual, an amount/total label, a terrain overlay,
 * and a skull once every unit of that rank has been counted. Init must run before AddAmount,
 * because Init sets the total and picks the overlay that AddAmount changes.
 */
using UnityEngine;

public class GraveyardItem : MonoBehaviour
{
	public Transform unitHolder;
	public UnityEngine.UI.Text label;
	public UnityEngine.UI.Image skullPortrait;
	private SpriteRenderer overlay;
	public SpriteRenderer overlayDefault;
	public SpriteRenderer overlayGrass;
	public SpriteRenderer overlayDesert;
	public SpriteRenderer overlaySnow;
	
	private int _totalAmount;
	private int _rank;
	private int _amount;
	private SkeletonAnimation _skeletonAnimation;

	void Start()
	{
	}

	void Update()
	{
	}

	/// <summary>
	/// Moves the item far forward to z -2500 and parents a newly created unit visual under
	/// unitHolder, with that visual's field label hidden.
	/// </summary>
	public void Init(int rank, int player, int totalAmount, bool useDefaultOverlay)
	{
		_totalAmount = totalAmount;
		_rank = rank;
		_amount = 0;
		
		overlayDefault.gameObject.SetActive(false);
		overlayGrass.gameObject.SetActive(false);
		overlayDesert.gameObject.SetActive(false);
		overlaySnow.gameObject.SetActive(false);
		
		if (useDefaultOverlay) {
			overlay = overlayDefault;
		} else {
			SetOverlay();
		}
		
		overlay.gameObject.SetActive(true);
		// Runs the zero case, so the label reads 0/total under a 60% opaque overlay.
		AddAmount(0);
		
		skullPortrait.gameObject.SetActive(false);	
		label.gameObject.SetActive(true);
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -2500);
		
		Transform tr = StrategoUtil.GetUnit(rank, StrategoUtil.GetColorString(player), true).GetComponent<Transform>();
		tr.parent = unitHolder;
		tr.localPosition = new Vector3(0f,0f,0f);
        tr.GetComponent<UnitScript>().fieldUnitLabel.gameObject.SetActive(false);

		_skeletonAnimation = tr.GetComponent<UnitAnimationScript>().GetSkeletonAnimation();
	}
	
	/// <summary>
	/// Amounts add up across calls. Example with a total of 3: AddAmount(1) hides the overlay and
	/// shows 1/3, then AddAmount(2) reaches 3 and swaps the label for the skull. The total check
	/// comes first, so a total of 0 shows the skull at once.
	/// </summary>
	public void AddAmount(int amount)
	{
		_amount += amount;
		if (_amount == _totalAmount)
		{
			overlay.gameObject.SetActive(false);
			skullPortrait.gameObject.SetActive(true);
			label.gameObject.SetActive(false);
		}
		else if (_amount == 0)
		{
			overlay.color = new Color(1f, 1f, 1f, 0.6f);
			label.text = _amount + "/" + _totalAmount;
		}
		else
		{
			overlay.gameObject.SetActive(false);
			label.text = _amount + "/" + _totalAmount;
		}
	}
	
	private void SetOverlay()
	{
		string terrain = StrategoUtil.GetLevelTerrain();
		
		switch (terrain) {
			case "SNOW":
				overlay = overlaySnow;
				break;
			case "GRASS":
				overlay = overlayGrass;
				break;
			case "DESERT":
				overlay = overlayDesert;
				break;
			default:
				overlay = overlayDefault;
				break;
		}
	}
	
	public int Rank
	{
		get{return _rank;}
	}
}
