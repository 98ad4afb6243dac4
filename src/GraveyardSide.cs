/*
 * Builds one side of the graveyard: the left side shows the human player's units and the right
 * side the enemy's. Init counts units per rank from that player's list and spawns one
 * GraveyardItem for each rank present. AddUnitAmount later finds an item by its name and updates
 * it.
 */
using UnityEngine;
using System.Collections.Generic;

public class GraveyardSide : MonoBehaviour
{
	public bool leftSide;
	
	/// <summary>
	/// Display order of the ranks: rank 0, then 11, then 1 to 10.
	/// </summary>
	private int[] unitOrder = new int[]{ 0, 11, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
	
	private GraveyardItem[] unitItems = new GraveyardItem[Pieces.NUMBER_OF_RANKS];
	
	private List<UnitInfoObject> _unitInfoList;
	private int[] _unitAmountPerRank;
	public bool useDefaultOverlay = true;
	private int _playerId = GameConstants.PLAYER_1_ID;

	void Awake()
	{
	}

	void Start()
	{
	}

	void Update()
	{
	}
	
	public void Init(List<UnitInfoObject> unitInfoListPlayer1, List<UnitInfoObject> unitInfoListPlayer2)
	{
		_unitAmountPerRank = new int[13];
		
		if (leftSide) {
			_playerId = GameModel.Instance.HumanPlayerId;
		} else {
			_playerId = GameModel.Instance.EnemyPlayerId;
		}
		
		if (_playerId == GameConstants.PLAYER_1_ID) {
			_unitInfoList = unitInfoListPlayer1;
		} else {
			_unitInfoList = unitInfoListPlayer2;
		}
		
		for (int i = 0; i < _unitInfoList.Count; i++)
        {
			_unitAmountPerRank[_unitInfoList[i].rank]++;
		}
		
		SetupUnits();
	}
	
	public void AddUnitAmount(int player, int rank, int amount = 1)
	{
		// Calls for the other player are ignored, and so are ranks that this side has no item for.
		if (_playerId == player) {
			Transform t = transform.FindChild("graveyardItem_" + rank);
			if (t) {
				GraveyardItem unit = t.GetComponent<GraveyardItem>();
				if (unit) {
					unit.AddAmount(amount);
				}	
			}
		}
	}
	
	private void SetupUnits()
	{
		int x = 0;
		int y = 0;
		int count = 0;
		for (int i = 0; i < unitOrder.Length; i++)
        {
			int rank = unitOrder[i];
			
			if (_unitAmountPerRank[rank] == 0)
				continue;
			
			GraveyardItem unit = (ResourcePool.Instance.Spawn("GraveyardItem")).GetComponent<GraveyardItem>();
			unit.transform.parent = transform;
			unit.transform.localScale = Vector3.one;
			unit.name = "graveyardItem_" + rank;
			// Items sit in two columns 225 apart, with rows 200 apart going down. Example: the
			// third item placed (count 2) sits at (0, -200).
			x = (count % 2 == 0) ? 0 : 225;
			y = -200 * Mathf.FloorToInt(count/2f);
			unit.transform.localPosition = new Vector3(x, y, 0);

			unit.Init(rank, _playerId, _unitAmountPerRank[rank], useDefaultOverlay);

			count++;
		}
	}
}
