/*
 * Accumulates the time the player has been alive, per GameOver, and displays two points per
 * second, truncated.
 */
using UnityEngine;

public class Score : MonoBehaviour {
	
	private float playerScore;
	public int score;

	private GameObject gameOverObject;
	private GameOver gameOver;
	private bool playerDead;
	
	void Awake () {
		
		gameOverObject = GameObject.Find ("Game Over");
		gameOver = gameOverObject.GetComponent<GameOver> ();
	}

	void Update () {
	
		playerDead = gameOver.playerDead;

		if(!playerDead){

			playerScore += Time.deltaTime;
			
			// For example, 3.7 s alive gives (int)7.4, which displays as 7.
			score = (int)(playerScore * 2f);
			guiText.text = score.ToString ();
		}
	}
}
