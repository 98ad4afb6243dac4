using UnityEngine;

public class ProbSquare : MonoBehaviour 
{
	public int x, y;

	public SpriteRenderer square;
	public UnityEngine.UI.Text text;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void SetProb(float prob)
	{
		if(prob < 0f)
		{
			text.gameObject.SetActive(false);
			square.gameObject.SetActive(false);
		}
		else
		{
			text.gameObject.SetActive(true);
			square.gameObject.SetActive(true);

			text.text = Mathf.RoundToInt(prob*100f).ToString();

			float id = 1f-prob;
			if(prob > 0.9f)
				id = 0f;
			else if(prob > 0.6f)
				id = 0.11f;
			else if(prob > 0.4f)
				id = 0.22f;
			else if(prob > 0.25f)
				id = 0.33f;
			else if(prob > 0.1f)
				id = 0.44f;
			else if(prob > 0.055f)
				id = 0.55f;
			else if(prob > 0.03f)
				id = 0.66f;
			else if(prob > 0.01f)
				id = 0.77f;
			else if(prob > 0f)
				id = 0.88f;
			else
				id = 1f;

			square.color = new Color(id,id,id,1f);
		}
	}
}
