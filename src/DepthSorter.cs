using UnityEngine;

/// <summary>
/// Draw order by board row: z grows by one per row from unitZPos (row 0) of the BoardManager the
/// unit is placed under, so lower rows are nearer the camera and drawn in front.
/// BoardManager.MoveUnit shifts z by the same one per row while a unit moves.
/// </summary>
public class DepthSorter : MonoBehaviour
{
	public void SortDepth()
	{
		GridScript gridScript = GetComponent<GridScript>();
		BoardManager boardManager = transform.parent.GetComponent<BoardManager>();

		Vector3 pos = transform.localPosition;
		pos.z = boardManager.unitZPos + gridScript.gridY;
		transform.localPosition = pos;
	}
}
