/*
 * Shows one tile's probability as a whole percentage over a grey square that darkens as the
 * probability rises; a negative value hides both.
 */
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

			float shade = 1f-prob;
			// The shade steps from 1 (white) at 0 down to 0 (black) above 0.9, with strict bounds:
			// 0.5 gives the text 50 and shade 0.22, while exactly 0.9 gives 0.11.
			if(prob > 0.9f)
				shade = 0f;
			else if(prob > 0.6f)
				shade = 0.11f;
			else if(prob > 0.4f)
				shade = 0.22f;
			else if(prob > 0.25f)
				shade = 0.33f;
			else if(prob > 0.1f)
				shade = 0.44f;
			else if(prob > 0.055f)
				shade = 0.55f;
			else if(prob > 0.03f)
				shade = 0.66f;
			else if(prob > 0.01f)
				shade = 0.77f;
			else if(prob > 0f)
				shade = 0.88f;
			else
				shade = 1f;

			square.color = new Color(shade,shade,shade,1f);
		}
	}
}
