/*
 * Turns the floor red at start; when an object named Ball hits it, ends the game at the ball's
 * position and destroys the ball.
 */
using UnityEngine;

public class GA_ExampleFloor : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        GetComponent<Renderer>().material.color = Color.red;
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.name.Equals("Ball"))
        {
            GA_ExampleHighScore.GameOver(collision.transform.position);
            GameObject.Destroy(collision.gameObject);
        }
    }
}
