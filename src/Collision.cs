/*
 * Kills the player when it enters a trigger on an object whose name contains "pike" or "death". It
 * plays the explosion clip, spawns particles, destroys the player and flags GameOver.
 */
using UnityEngine;

public class Collision : MonoBehaviour {

	public AudioClip explosion;

	private GameOver gameOver;
	private GameObject gameOverObject;

	void Awake () {

		if (Application.loadedLevelName == "Game") {
			
			gameOverObject = GameObject.Find("Game Over");
			gameOver = gameOverObject.GetComponent<GameOver>();
		}
	}

	void OnTriggerEnter2D (Collider2D other) {

		print (name);

		// The check tests this object's own name, not the other collider's name.
		if (name.Contains ("pike") || name.Contains ("death")) {
			if (other.gameObject.tag == "Player") {

				audio.PlayOneShot(explosion);
				ParticleEffectHelper.Instance.Explosion (other.transform.position);
				Destroy (other.gameObject);
				gameOver.playerDead = true;

			}
		}
	}
}
