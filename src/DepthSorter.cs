using UnityEngine;

/// <summary>
/// Draw order by board row: z grows by one per row, so lower rows are nearer the camera and drawn
/// in front. BoardManager.MoveUnit shifts z by the same one per row while a unit moves.
/// </summary>
public class DepthSorter : MonoBehaviour
{
	/// <summary>
	/// z of row 0; the same as BoardManager.unitZPos.
	/// </summary>
	public float baseZ = 100f;

	public void SortDepth()
	{
		GridScript gridScript = GetComponent<GridScript>();

		Vector3 pos = transform.localPosition;
		pos.z = baseZ + gridScript.gridY;
		transform.localPosition = pos;
	}
}
