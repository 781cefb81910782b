/*
 * Shows the saved high score, or 0 if none exists, in its GUIText on wake.
 */
using UnityEngine;

public class Highscore : MonoBehaviour {

	private int highscore;

	void Awake () {
	
		highscore = PlayerPrefs.GetInt ("Highscore");
		guiText.text = highscore.ToString ();
	}		
}
