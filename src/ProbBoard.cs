/*
 * Overlays a debug grid of probability squares on the board, one per tile. It refreshes each
 * square's value for the selected unit rank after the board starts, after each move, and whenever
 * the unit field changes.
 */
using UnityEngine;
using System.Collections;

public class ProbBoard : MonoBehaviour 
{
	public GameObject DebugPannel;

	/// <summary>
	/// The values are the ranks passed to GetProb: SPY is 1, counting up to BOMB at 11, and FLAG is
	/// 0.
	/// </summary>
	public enum unitEnum
	{
		SPY = 1,
		SCOUT,
		MINER,
		SERGEANT,
		LIEUTENANT,
		CAPTAIN,
		MAJOR,
		COLONEL,
		GENERAL,
		MARSHAL,
		BOMB,
		FLAG = 0
	}

	unitEnum selectedUnit;
	public unitEnum unit;
	
	// Use this for initialization
	void Awake () 
	{
		selectedUnit = unit;
		for(int x = 0 ; x < 10 ; x++)
		{
			// For player 2 each column spawns from y 9 down, and GridPosToScreenPos flips the
			// rows, so that player's row 9 sits at the bottom.
			if(GameModel.Instance.HumanPlayerId == GameConstants.PLAYER_1_ID)
			{
				for(int y = 0 ; y < 10 ; y++)
				{
					ProbSquare cell = ResourcePool.Instance.Spawn("Debug/ProbSquare").GetComponent<ProbSquare>();
					cell.transform.parent = transform;
					cell.x = x;
					cell.y = y;
					cell.transform.localPosition = GridPosToScreenPos(x, y);
				}
			}
			else
			{
				for(int y = 9 ; y >= 0 ; y--)
				{
					ProbSquare cell = ResourcePool.Instance.Spawn("Debug/ProbSquare").GetComponent<ProbSquare>();
					cell.transform.parent = transform;
					cell.x = x;
					cell.y = y;
					cell.transform.localPosition = GridPosToScreenPos(x, y);
				}
			}
		}

		StrategoAPI.Instance.OnInitBoard += OnInitBoardRequest;
		StrategoAPI.Instance.OnMove += OnMove;
	}

	void OnDestroy()
	{
		StrategoAPI.Instance.OnInitBoard -= OnInitBoardRequest;
		StrategoAPI.Instance.OnMove -= OnMove;
	}

	private void OnInitBoardRequest(bool success, System.Collections.Generic.List<UnitInfoObject> unitInfoListPlayer1, System.Collections.Generic.List<UnitInfoObject> unitInfoListPlayer2)
	{
		Debug.Log("OnInitBoardRequestOnInitBoardRequest");
		// The refresh waits until the end of the frame instead of running inside the board-init
		// callback.
		StartCoroutine(DelayedUpdate());
	}

	private IEnumerator DelayedUpdate()
	{
		yield return new WaitForEndOfFrame();
		UpdateBoardProbs();
	}

	private void OnMove(bool success, int player, int unitId, int unitRank, int fromX, int fromY, int targetX, int targetY, int result, int targetUnitId, int targetUnitRank)
	{
		UpdateBoardProbs();
	}

	// Update is called once per frame
	void Update () 
	{
		// Polls the public unit field, so a change to it from outside refreshes the squares on the
		// next frame.
		if(selectedUnit != unit)
		{
			selectedUnit = unit;
			UpdateBoardProbs();
		}
	}

	void UpdateBoardProbs()
	{
		for(int i = 0 ; i < transform.childCount ; ++i)
		{
			ProbSquare probSquare = transform.GetChild(i).GetComponent<ProbSquare>();

			if(probSquare == null)
			{
				continue;
			}

			int x = probSquare.x;
			int y = probSquare.y;

			probSquare.SetProb(StrategoAPI.Instance.GetProb(GameModel.Instance.HumanPlayerId, (int)selectedUnit, x, y));
		}
	}

	public Vector3 GridPosToScreenPos(int gridX, int gridY) 
	{
		Vector3 newBoardPosition = new Vector3(0, 0, 0); // Board center position
		
		// Uses the same tile spacing as the board: grid (2, 3) maps to (2.3, 4.89). For player 2
		// the rows flip, so y 3 becomes (9 - 3) * 1.63 = 9.78.
		newBoardPosition.x = 0 + gridX * 1.15f;
		newBoardPosition.y = 0 + gridY * 1.63f;
		
		if (GameModel.Instance.HumanPlayerId == GameConstants.PLAYER_2_ID) {
			newBoardPosition.y = 0 + (9 - gridY) * 1.63f;
		}
		
		return newBoardPosition;
	}
}
