using UnityEngine;
using System.Collections.Generic;

public class GraveyardMenu : MenuBase
{
	public GraveyardSide graveyardLeft;
	public GraveyardSide graveyardRight;
	
	void Start()
	{
	}

	void Update()
	{
	}
	
	/// <summary>
	/// Both sides get both players' lists; each side picks its own player, and AddUnitAmount calls
	/// for the other player are ignored by that side.
	/// </summary>
	public virtual void Init(List<UnitInfoObject> oriUnitInfoListPlayer1, List<UnitInfoObject> oriUnitInfoListPlayer2, List<UnitInfoObject> currentUnitInfoListPlayer1, List<UnitInfoObject> currentUnitInfoListPlayer2)
    {
		graveyardLeft.Init(oriUnitInfoListPlayer1, oriUnitInfoListPlayer2);
		graveyardRight.Init(oriUnitInfoListPlayer1, oriUnitInfoListPlayer2);
		
		UpdateAmounts(GameConstants.PLAYER_1_ID, oriUnitInfoListPlayer1, currentUnitInfoListPlayer1);
		UpdateAmounts(GameConstants.PLAYER_2_ID, oriUnitInfoListPlayer2, currentUnitInfoListPlayer2);
	}
	
	private void UpdateAmounts(int player, List<UnitInfoObject> oriUnitInfoListPlayer, List<UnitInfoObject> currentUnitInfoListPlayer)
	{
		int[] oriRankAmounts = GetRankCounts(oriUnitInfoListPlayer);
		int[] currentRankAmounts = GetRankCounts(currentUnitInfoListPlayer);
		
		int amount = 0;
		
		// Ranks run 0 to 11; the lost count per rank is the original count minus the current
		// count. For example, 6 originally and 4 now gives 2 lost.
		for (int i = 0; i < Pieces.NUMBER_OF_RANKS; i++) {
			amount = oriRankAmounts[i] - currentRankAmounts[i];
			AddUnitAmount(player, i, amount);
		}
	}
	
	public void AddUnitAmount(int player, int rank, int amount = 1)
	{
		graveyardLeft.AddUnitAmount(player, rank, amount);
		graveyardRight.AddUnitAmount(player, rank, amount);
	}
	
	public void Show()
	{
        Open();		
	}

	/// <summary>
	/// Gets the amounts of each rank from a given list of UnitInfoObjects. This list is from all the units
	/// of the player, it isn't necessarily his unit list of this current game.
	/// </summary>
	/// <returns>
	/// The rank amount total of units.
	/// </returns>
	private int[] GetRankCounts(List<UnitInfoObject> unitListPlayer)
	{
		int[] rankAmountArray = new int[Pieces.NUMBER_OF_RANKS];
		int rank = 0;
        for (int i = 0; i < unitListPlayer.Count; i++)
        {
			rank = unitListPlayer[i].rank;
			// A rank outside 0 to 11 throws IndexOutOfRangeException.
			rankAmountArray[rank]++;
        }
		return rankAmountArray;
	}
}
