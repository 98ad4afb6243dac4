/*
 * Swaps between an empty and a filled dot object: Awake shows the empty one, FillDot shows the
 * filled one.
 */
using UnityEngine;
using LitJson;

public class ProgressDot : MonoBehaviour {
	public GameObject EmptyDot;
	public GameObject FilledDot;

	void Awake() {
		FilledDot.SetActive(false);
		EmptyDot.SetActive(true);
	}

	public void FillDot() {
		FilledDot.SetActive(true);
		EmptyDot.SetActive(false);
	}
}
