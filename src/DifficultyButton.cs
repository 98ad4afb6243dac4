/*
 * Shows one of three star markers for the current difficulty level. It subscribes to the model's
 * difficulty-change event on Awake and unsubscribes on destroy.
 */
using UnityEngine;

public class DifficultyButton : MonoBehaviour
{
	public Transform star1;
	public Transform star2;
	public Transform star3;

	void Awake()
	{
		GameModel.Instance.OnDifficultyChange += SetStars;
		// Draws the stars once at start, because the event only fires on later changes.
		SetStars(GameModel.Instance.DifficultyLevel);
	}

	void OnDestroy()
	{
		GameModel.Instance.OnDifficultyChange -= SetStars;
	}

	private void SetStars(int difficulty)
	{
		star1.gameObject.SetActive(false);
		star2.gameObject.SetActive(false);
		star3.gameObject.SetActive(false);
		
		Debug.Log("DifficultyButton " + GameModel.Instance.DifficultyLevel);

		// The level is read from GameModel. Levels 1, 2 and 3 each show exactly one star, and any
		// other value leaves all three hidden.
		switch (GameModel.Instance.DifficultyLevel)
		{
			case 1: star1.gameObject.SetActive(true);
				break;
			case 2: star2.gameObject.SetActive(true);
				break;
			case 3: star3.gameObject.SetActive(true);
				break;
		}
	}
}
