/*
 * A landscape graveyard that pins its two side backgrounds to the screen edges and shows
 * terrain-specific background art on top of the base graveyard setup. Show activates the menu and
 * moves the sides into place each time it is made visible.
 */
using UnityEngine;
using System.Collections.Generic;

public class GraveyardLandscapeMenu : GraveyardMenu
{
	public Transform backgroundLeft;
	public Transform backgroundRight;
	
	public Transform backgroundLeftGrass;
	public Transform backgroundLeftDesert;
	public Transform backgroundLeftSnow;
	
	public Transform backgroundRightGrass;
	public Transform backgroundRightDesert;
	public Transform backgroundRightSnow;
	
	/// <summary>
	/// Viewport points (0,0) and (1,1) are the bottom-left and top-right screen corners. Converting
	/// them into this transform's local space gives the x of the left and right screen edges. Only
	/// x changes; y and z keep their placed values.
	/// </summary>
	public void PositionGraveyardSides()
	{
		Vector3 rightScreenBorder = transform.InverseTransformPoint(Camera.main.ViewportToWorldPoint(Vector3.one));
		Vector3 leftScreenBorder = transform.InverseTransformPoint(Camera.main.ViewportToWorldPoint(Vector3.zero));
		
		Vector3 tempPosition = new Vector3(leftScreenBorder.x, backgroundLeft.transform.localPosition.y, backgroundLeft.transform.localPosition.z);
		backgroundLeft.transform.localPosition = tempPosition;
		
		tempPosition = new Vector3(rightScreenBorder.x,  backgroundRight.transform.localPosition.y, backgroundRight.transform.localPosition.z);
		backgroundRight.transform.localPosition = tempPosition;
	}
	
	public override void Init(List<UnitInfoObject> oriUnitInfoListPlayer1, List<UnitInfoObject> oriUnitInfoListPlayer2, List<UnitInfoObject> currentUnitInfoListPlayer1, List<UnitInfoObject> currentUnitInfoListPlayer2)
	{
		base.Init(oriUnitInfoListPlayer1, oriUnitInfoListPlayer2, currentUnitInfoListPlayer1, currentUnitInfoListPlayer2);
		
		// All six terrain backgrounds are hidden first, so only the matching left and right pair
		// ends up active. An unknown terrain leaves all of them hidden.
		HideAllBackgrounds();
		
		string terrain = StrategoUtil.GetLevelTerrain();
		
		switch (terrain) {
			case "SNOW":
				backgroundLeftSnow.gameObject.SetActive(true);
				backgroundRightSnow.gameObject.SetActive(true);
				break;
			case "GRASS":
				backgroundLeftGrass.gameObject.SetActive(true);
				backgroundRightGrass.gameObject.SetActive(true);
				break;
			case "DESERT":
				backgroundLeftDesert.gameObject.SetActive(true);
				backgroundRightDesert.gameObject.SetActive(true);
				break;
			default:
				break;
		}
	}
	
	public void Show(bool show) {
		gameObject.SetActive(show);
		if (show) {
			PositionGraveyardSides();
		}
	}
	
	private void HideAllBackgrounds()
	{
		backgroundLeftSnow.gameObject.SetActive(false);
		backgroundRightSnow.gameObject.SetActive(false);
		backgroundLeftGrass.gameObject.SetActive(false);
		backgroundRightGrass.gameObject.SetActive(false);
		backgroundLeftDesert.gameObject.SetActive(false);
		backgroundRightDesert.gameObject.SetActive(false);
	}
}
