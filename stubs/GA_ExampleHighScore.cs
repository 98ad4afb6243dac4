// Stand-in for the score keeper of the analytics SDK's example game (src/GA_Example*.cs): a round's
// score is the whole seconds the ball stayed in play; GameOver ends the round, keeps the best score
// and prints it. Put one in the example scene so a round starts with the scene.
using System;
using UnityEngine;

public class GA_ExampleHighScore : MonoBehaviour
{
	private static float _roundStart;

	public static int Score { get; private set; }
	public static int BestScore { get; private set; }

	void Start()
	{
		_roundStart = Time.time;
	}

	public static void GameOver(Vector3 position)
	{
		Score = (int)(Time.time - _roundStart);
		if (Score > BestScore)
		{
			BestScore = Score;
		}
		_roundStart = Time.time;
		Console.WriteLine("Game over at " + position + ": score " + Score + ", best " + BestScore);
	}
}
