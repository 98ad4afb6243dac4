/*
 * Rolls the credits: on wake it switches the music to audioName, then tweens the object upward.
 * Once the roll ends it hides the text, fades in the thank-you line and returns to the main menu.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CreditsScript : MonoBehaviour
{
	public GameObject textHolder;
	InterfaceManager interfaceManager;
	public Text ThankYouForPlayingText;
	Color _textColor = new Color(1f, 1f, 1f, 1f);
	
	public string audioName;
	
	void Awake() {
		textHolder.SetActive (true);
		interfaceManager = FindObjectOfType<InterfaceManager> ();
		
		if (audioName != string.Empty) {
			SoundEngine.Instance.StopAudio("Music");
			
			SoundEngine.Instance.PlayMusic(audioName);
		}
	}

	void Start()
	{
		// Animate up over x seconds
		Vector3 newPos = transform.position;
		// The roll rises 4820 units in 31 s after a 0.4 s delay, at constant speed, then calls
		// OnCreditsFinished on this object.
		newPos.y += 4820;
		
		Hashtable iTweenParameters = new Hashtable();
		iTweenParameters.Add("position", newPos);
		iTweenParameters.Add("islocal", true);
		iTweenParameters.Add("time", 31f);
		iTweenParameters.Add("delay", 0.4f);
		iTweenParameters.Add("oncomplete", "OnCreditsFinished");
		iTweenParameters.Add("oncompletetarget", this.gameObject);
		iTweenParameters.Add("easetype", iTween.EaseType.linear);
		iTween.MoveTo(this.gameObject, iTweenParameters);
	}
	
	public void OnCreditsFinished() {
		// The coroutine is started by name, so the string must match the method.
		StartCoroutine("DelayedOnLoadMainMenu");
	}

	/// <summary>
	/// After 4 s with nothing shown, the 0.6 s fade runs inside the following 7 s wait, so the main
	/// menu loads 11 s after the roll ends.
	/// </summary>
	IEnumerator DelayedOnLoadMainMenu() {
		textHolder.SetActive(false);

		yield return new WaitForSeconds(4f);
		
		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.6f, "onupdatetarget", gameObject, "onupdate", "tweenOnUpdateCallBack", "easetype", iTween.EaseType.linear));

		yield return new WaitForSeconds(7f);

		LoadMainMenu();
	}
	
	void tweenOnUpdateCallBack(float newValue) {
		_textColor.a = newValue;
		ThankYouForPlayingText.color = _textColor;
	}
	
	public void LoadMainMenu()
	{
		if (audioName != string.Empty)
		{
			SoundEngine.Instance.StopAudio(audioName);
		}
		
		LoadLevel("MainMenu");
	}
	
	void LoadLevel(string levelName) {
		// Records the scene being left and shows the loader while the async load runs.
		GameModel.Instance.LastPlayedLevelName = Application.loadedLevelName;
		GameModel.Instance.LevelToLoad = levelName;
		interfaceManager.ShowLoader();

		Application.LoadLevelAsync(GameModel.Instance.LevelToLoad);
	}
	
	void Update () {
	}
}
