using UnityEngine;

public class GA_ExampleController : MonoBehaviour
{
	/// <summary>
	/// player speed
	/// </summary>
	public float Speed = 1;

	/// <summary>
	/// player max speed
	/// </summary>
	public float MaxVelocityChange = 10.0f;

    // Update is called once per frame
    void Update()
    {
        //user input
		Vector3 targetVelocity = new Vector3(Input.GetAxis("Horizontal"),  0f, 0f );
		targetVelocity *= Speed;
		
		Vector3 velocity = GetComponent<Rigidbody>().velocity;	
		Vector3 velocityChange = (targetVelocity - velocity);
		// Caps the per-frame change: target 5 against current -10 gives 15, clamped to 10.
		velocityChange.x = Mathf.Clamp( velocityChange.x, -MaxVelocityChange, MaxVelocityChange );
		// Input steers only sideways, leaving vertical and depth motion alone.
		velocityChange.y = 0f;
		velocityChange.z = 0f;
		GetComponent<Rigidbody>().AddForce(velocityChange, ForceMode.VelocityChange);
    }
}
