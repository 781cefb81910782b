/*
 * Runs the end-of-run state of the Game scene. While playerDead is true, it stops the camera,
 * counts deaths toward an interstitial ad and shows the tap prompt after one second. On a tap, it
 * saves the high score and reloads the Game scene after half a second. Start initialises
 * Chartboost and spawns the sound prefab once per app run, guarded by a static flag.
 */
using UnityEngine;
using System.Collections;

public class GameOver : MonoBehaviour {

	/// <summary>
	/// Score counts only while this is false; Collision sets it to true when the player dies.
	/// </summary>
	public bool playerDead = true;
	public SpriteRenderer tapToPlay;
	public Transform soundPrefab;
	
	static bool bCreatedSound;
	
	private CameraVelocity cameraVelocity;
	private GameObject cam;
	private bool newGame = false;
	private GameObject guiScore;
	private Score score;
	private int playerScore;

	private float deadTimer = 0;

	/// <summary>
	/// This makes the ad counter advance once per death; the scene reload creates a fresh instance
	/// with the flag false again.
	/// </summary>
	private bool bCallAd = false;
	/// <summary>
	/// The counter is static, so it persists across Game reloads. For example, deaths 1 and 2 show
	/// nothing, and death 3 shows an ad and resets the count to 0.
	/// </summary>
	static int adCounter;

	void Awake () {

		cam = GameObject.Find ("Main Camera");
		cameraVelocity = cam.GetComponent <CameraVelocity> ();
		guiScore = GameObject.Find ("gui_score");
		score = guiScore.GetComponent <Score> ();
	}

	void Start(){
		
		if(!bCreatedSound){
		// call activities for impressions
		ChartboostAndroid.init("YOUR_CHARTBOOST_APP_ID", "YOUR_CHARTBOOST_APP_SIGNATURE", false);
		ChartboostAndroid.setImpressionsUseActivities(true);
		ChartboostAndroid.cacheInterstitial("a");
		
		
			Instantiate(soundPrefab);
			bCreatedSound = true;
		}
	}
	
	void Update () {
				
		if (Input.GetKey(KeyCode.Escape)){
			
			Application.Quit();
		}
		
		if(playerDead){

			if(bCallAd == false){

				adCounter++;

				if(adCounter >= 3){
			
					ChartboostAndroid.showInterstitial("a");
					ChartboostAndroid.cacheInterstitial("a");
					adCounter = 0;

				}

				bCallAd = true;
			}
	
			deadTimer += Time.deltaTime;
			
			if(deadTimer >= 1){
				
				tapToPlay.enabled = true;
			}
			
			cameraVelocity.speed = 0;

			// newGame stops repeated taps from queuing several reloads, and the score is read here
			// before the reload discards it.
			if(newGame == false && Input.GetMouseButton (0) && deadTimer >= 1){

				newGame = true;
				StartCoroutine(GameStart());
				playerScore = score.score;
				this.Highscore(playerScore);
				deadTimer = 0;
			}
		}
	}

	void Highscore(int playerScore){
		
		// GetInt returns 0 for a missing key, so any positive first score is stored.
		if (playerScore > PlayerPrefs.GetInt ("Highscore")) {
			PlayerPrefs.SetInt ("Highscore", playerScore);
		}
	}
	
	IEnumerator GameStart(){
		yield return new WaitForSeconds (0.5f);
		
		Application.LoadLevel("Game");
	}

}
