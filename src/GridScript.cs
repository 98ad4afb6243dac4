using UnityEngine;

/// <summary>
/// Board square of a tile or unit; BoardManager keeps it up to date.
/// </summary>
public class GridScript : MonoBehaviour
{
	public int gridX;
	public int gridY;
}
