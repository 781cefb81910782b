/*
 * Handles the in-game buttons and restores the saved volume. Awake reads the "Volume" string from
 * PlayerPrefs and sets the volume sprite and AudioListener.volume to match. Update turns each
 * click into a world point and finds the 2D collider under it. That collider's transform is
 * compared with each button object to pick an action: back to menu, mute toggle, pause toggle,
 * feedback email or more apps. Pausing works through the global Time.timeScale, so every exit path
 * resets it to 1 before loading the Menu scene.
 */
using UnityEngine;
using System.Collections;

public class GameNav : MonoBehaviour {

	public GameObject back;
	public GameObject volume;
	public GameObject pause;
	public GameObject feedback;
	public GameObject moreapps;
	
	public Sprite volumeOn, volumeOff;
	public SpriteRenderer spriteRendererVolume;
	
	public Sprite imagePaused, imageUnpause;
	public SpriteRenderer spriteRendererPaused;
	
	public AudioClip buttonSound;
	
	/// <summary>
	/// This is a local pause flag; pausing sets Time.timeScale to 0, and the next tap restores 1
	/// and swaps the sprite back.
	/// </summary>
	private bool isPaused = false;
	
	static bool bDoneThisBefore;
	
	void Awake () {
		
		// GetString returns an empty string for an unset key, which falls to the else branch; that
		// branch stores "True" as the default.
		string volumeSetting = PlayerPrefs.GetString("Volume");
		
		if(volumeSetting == "True")
		{
			spriteRendererVolume.sprite = volumeOn;
			AudioListener.volume = 1;
		}
		else if(volumeSetting == "False")
		{
			spriteRendererVolume.sprite = volumeOff;
			AudioListener.volume = 0;
		}
		else{
			PlayerPrefs.SetString ("Volume", "True");
			spriteRendererVolume.sprite = volumeOn;
			AudioListener.volume = 1;
		}
	}
	
	void Update () {
		
		if (Input.GetMouseButtonDown (0)) {
			
			Vector2 pos =Camera.main.ScreenToWorldPoint (Input.mousePosition);
			// OverlapPoint returns a single collider, so only one button can react to a given
			// click.
			Collider2D colObj = Physics2D.OverlapPoint (pos);
			
			if(colObj){
				
				if (colObj.transform == back.transform){
					
					audio.PlayOneShot (buttonSound);
					StartCoroutine(BackMenu());
				}
				else if (colObj.transform == volume.transform){
					
					// Only the unmute branch plays the button sound.
					if(PlayerPrefs.GetString("Volume") == "True"){
						spriteRendererVolume.sprite = volumeOff;
						PlayerPrefs.SetString ("Volume", "False");
						AudioListener.volume = 0;
					}
					else if(PlayerPrefs.GetString("Volume") == "False"){
						
						audio.PlayOneShot (buttonSound);
						spriteRendererVolume.sprite = volumeOn;
						PlayerPrefs.SetString ("Volume", "True");
						AudioListener.volume = 1;
					}
				}
				else if (colObj.transform == pause.transform){
					
					if(isPaused == true){
						spriteRendererPaused.sprite = imagePaused;
						audio.PlayOneShot (buttonSound);
						Time.timeScale = 1;
						isPaused = false;
					}
					else if(isPaused == false){
						spriteRendererPaused.sprite = imageUnpause;
						audio.PlayOneShot (buttonSound);
						Time.timeScale = 0;
						isPaused = true;
					}
				}
				else if (colObj.transform == feedback.transform){
					
					EtceteraAndroid.showEmailComposer("feedback@games-support.example","Feedback for Impossible Box Jumper","Enter message here: ", false); // to, subject, body
				
				} else if (colObj.transform == moreapps.transform){
					
					ChartboostAndroid.showMoreApps ();
				}
				
			}
		}   
		
		// timeScale is reset first because Menu starts the game with WaitForSeconds, which would
		// never finish if a paused scale of 0 carried over.
		if (Input.GetKey(KeyCode.Escape)){
			
			Time.timeScale = 1;
			Application.LoadLevel("Menu");
			return;
		}
	
	}
	
	
	
	IEnumerator BackMenu(){
		// timeScale is reset before waiting because WaitForSeconds runs on scaled time and would
		// stall forever while paused.
		Time.timeScale = 1;
		yield return new WaitForSeconds (0.2f);
		
		Application.LoadLevel("Menu");
	}
}
