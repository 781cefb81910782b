/*
 * The first click plays the button sound and loads the Game scene 0.2 seconds later; Escape quits
 * the app.
 */
using UnityEngine;
using System.Collections;

public class Menu : MonoBehaviour {

	/// <summary>
	/// This flag stops further clicks from starting extra loads during that delay.
	/// </summary>
	private bool gameStart = false;
	
	public AudioClip buttonSound;
	
	void Update () {
	
		if (gameStart == false && Input.GetMouseButtonDown (0)) {
			
			audio.PlayOneShot (buttonSound);
			gameStart = true;
			StartCoroutine(GameStart ());
		}
		
		if (Input.GetKey(KeyCode.Escape)){
			
			Application.Quit();
			return;
		}
	}
	
	IEnumerator GameStart(){
		yield return new WaitForSeconds (0.2f);
				
		Application.LoadLevel("Game");
	}
}
