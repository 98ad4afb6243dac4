using UnityEngine;
using System.Collections;

/// <summary>
/// Slides a UI element between two local positions.
/// </summary>
public class UITweenScript : MonoBehaviour
{
	/// <summary>
	/// Shows the element at from and moves it to to over time seconds.
	/// </summary>
	public void Tween(Vector2 from, Vector2 to, float time)
	{
		gameObject.SetActive(true);

		float z = transform.localPosition.z;
		transform.localPosition = new Vector3(from.x, from.y, z);

		Hashtable hashTable = new Hashtable();
		hashTable.Add("position", new Vector3(to.x, to.y, z));
		hashTable.Add("islocal", true);
		hashTable.Add("time", time);
		hashTable.Add("easetype", iTween.EaseType.easeOutSine);
		iTween.MoveTo(gameObject, hashTable);
	}
}
