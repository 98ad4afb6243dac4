/*
 * Loading overlay. Show activates it, and while it is active FixedUpdate spins the icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class Loader : MonoBehaviour
{
	public Image icon;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void Show()
	{
		Debug.Log("Loader Show " + gameObject);

		if(gameObject != null)
		{
			gameObject.SetActive(true);
		}
	}

	private void FixedUpdate()
	{
		if (!gameObject.activeInHierarchy)
		{
			return;
		}

		Vector3 eulerAngles = icon.transform.eulerAngles;
		// Negative z turns the icon clockwise at 200 degrees per second. Inside FixedUpdate,
		// deltaTime is the fixed step, so a 0.02 s step turns it 4 degrees.
		eulerAngles.z += 200 * -1 * Time.deltaTime;
		icon.transform.eulerAngles = eulerAngles;
	}
}
