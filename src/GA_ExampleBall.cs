using UnityEngine;

public class GA_ExampleBall : MonoBehaviour
{
	/// <summary>
	/// ball speed
	/// </summary>
	public float Speed = 1;

    // Use this for initialization
    void Start()
    {
        // Horizontal drift is in [-0.1, 0.1), so the launch is nearly straight down.
        GetComponent<Rigidbody>().velocity = new Vector3(Random.value * 0.2f - 0.1f, -1.0f, 0) * Speed;
    }
    
    // Update is called once per frame
    void Update()
    {
        //pull down ball
        GetComponent<Rigidbody>().AddForce(Vector3.down * 0.0001f);
        // Speed is forced back to Speed after bounces and the added force; zero velocity stays
        // zero.
        GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity.normalized * Speed;
    }
}
