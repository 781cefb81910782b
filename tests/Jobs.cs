/*
 * Runs the game end to end through the start's text commands and checks what is printed, the
 * positions of named objects and the stored settings. Each test calls Begin for a fresh run with
 * its own PlayerPrefs file and random seed, then drives frames with Play. Game adds the commands
 * that reach the Game scene. Screen taps use the 1920×1080 default, so the nav buttons sit at y =
 * 990 and x = 960 + 100 × their offset. Tests run one at a time because they share Host's static
 * state and the redirected console.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class Jobs {

	/// <summary>
	/// The first wait reaches the menu, the centre tap starts a game, and the last wait lets the
	/// Game scene load.
	/// </summary>
	static readonly string[] toGame = { "wait 0.1", "tap 960 540", "wait 0.3" };

	/// <summary>
	/// Console output is sent here by Begin, so Play can read back what the commands printed.
	/// </summary>
	StringWriter output = new ();

	// A new run of the start with its own stored settings; seed 1 puts a spike at x = 45.
	void Begin (string prefs = "", int seed = 1) {
		// Each run gets a fresh temporary file so stored settings do not leak between tests.
		// PLAYERPREFS must be set before Program.Begin, because Host.Reset loads PlayerPrefs.
		string path = Path.GetTempFileName ();
		File.WriteAllText (path, prefs);
		Environment.SetEnvironmentVariable ("PLAYERPREFS", path);
		Console.SetOut (output);
		Program.Begin ();
		// The seed is set after Program.Begin, because Host.Reset reseeds from the tick count.
		UnityEngine.Random.seed = seed;
	}

	void Game (string prefs = "", int seed = 1) {
		Begin (prefs, seed);
		Play (toGame);
	}

	// What the commands print.
	string Play (params string[] commands) {
		// Clearing first means the returned text holds only what these commands printed.
		output.GetStringBuilder ().Clear ();
		foreach (string command in commands)
			Program.Command (command);
		return output.ToString ();
	}

	/// <summary>
	/// Counts whole lines that match exactly, so "sound jump" does not also match a longer line.
	/// </summary>
	static int Count (string text, string line) => text.Split ('\n').Count (l => l == line);
	/// <summary>
	/// Throws if no object by that name is in the scene, since Find then gives null.
	/// </summary>
	static Vector3 At (string name) => GameObject.Find (name).transform.position;

	[Fact]
	public void StartForwardsToMenuAndKeepsTheLoader () {
		Begin ();
		string shown = Play ("wait 0.1", "look", "fly");
		Assert.Contains ("scene Loader\nscene Menu\n", shown);
		Assert.Contains ("\nLoader at", shown);
		Assert.EndsWith ("unknown command: fly\n", shown);
	}

	[Fact]
	public void MenuShowsTheBestStartsOneGameAndEscapeQuits () {
		Begin ("Highscore=42");
		Assert.Contains ("gui_highscore: 42", Play ("wait 0.1"));
		Assert.Equal ("sound button\n", Play ("tap 960 540", "tap 960 540", "wait 0.1"));
		Assert.Equal (1, Count (Play ("wait 1"), "scene Game"));
		Begin ();
		Assert.EndsWith ("quit\n", Play ("wait 0.1", "key escape 0.1"));
	}

	[Fact]
	public void GameStartFitsTheViewStartsAdsAndMakesTheMusicOnce () {
		Game ();
		Assert.Equal (5.4f, Camera.main.orthographicSize, 3);
		Play ();
		ChartboostAndroid.showInterstitial ("a");
		Assert.Contains ("Chartboost interstitial shown: a", output.ToString ());
		// Back (screen x 110) goes to the menu, and the centre tap returns to the game. A single
		// sound clone after two Game loads shows the music object is made only once.
		Assert.Equal (1, Count (Play ("tap 110 990", "wait 0.3", "tap 960 540", "wait 0.3", "look"), "sound(Clone) at 0.00, 0.00"));
		Begin ("Volume=False");
		Play ("screen 1024 768");
		Play (toGame);
		Assert.Equal (7.2f, Camera.main.orthographicSize, 3);
		Assert.Equal (0, AudioListener.volume);
	}

	[Fact]
	public void CameraAndPlayerRunRightTogether () {
		Game ();
		float camera = At ("Main Camera").x, player = At ("Player").x;
		Play ("wait 1");
		// The player's speed is 12 in Scenes, so one second should move both by about 12, checked
		// to one decimal place.
		Assert.Equal (12, At ("Main Camera").x - camera, 1);
		Assert.Equal (12, At ("Player").x - player, 1);
	}

	[Fact]
	public void JumpLiftsOnlyFromTheGround () {
		Game ();
		Play ("wait 0.5");
		float ground = At ("Player").y;
		Assert.Equal (1, Count (Play ("key w 0.1"), "sound jump"));
		Assert.True (At ("Player").y > ground + 0.5f);
		Rigidbody2D body = GameObject.Find ("Player").GetComponent<Rigidbody2D> ();
		float rising = body.velocity.y;
		// Space while already rising must not jump again, and gravity has meanwhile lowered the
		// upward velocity.
		Assert.DoesNotContain ("sound jump", Play ("key space 0.1"));
		Assert.True (body.velocity.y < rising);
		Play ("wait 1.5");
		Assert.Contains ("sound jump", Play ("tap 960 540"));
	}

	[Fact]
	public void TerrainFillsTheSlotsAheadAndDropsThoseBehind () {
		// Seed 79 draws 24, 24, 24, 11: three ter_ground_2, then ter_med_3.
		Game (seed: 79);
		string shown = Play ("wait 3.5", "look");
		Assert.Contains ("ter_ground_2(Clone) at 30.00, 0.00", shown);
		Assert.Contains ("ter_ground_2(Clone) at 60.00, 0.00", shown);
		Assert.DoesNotContain ("at 90.00", shown);
		shown = Play ("wait 5", "look");
		Assert.DoesNotContain ("at 30.00", shown);
		Assert.Contains ("ter_med_3(Clone) at 120.00, 0.00", shown);
	}

	[Fact]
	public void ScoreCountsTwoPointsASecond () {
		Game ();
		// Two seconds is 100 frames, and the score reads 4 at the end.
		Assert.EndsWith ("gui_score: 4\n", Play ("wait 2"));
	}

	[Fact]
	public void SpikeOrDeathTriggerKillsThePlayerAndStopsTheRun () {
		Game ();
		string shown = Play ("wait 4.5", "look");
		Assert.Contains ("spike\nsound explosion\n", shown);
		Assert.Contains ("\nexplosion(Clone) at", shown);
		Assert.Null (GameObject.Find ("Player"));
		float camera = At ("Main Camera").x;
		shown = Play ("wait 1", "look");
		Assert.Equal (camera, At ("Main Camera").x);
		Assert.DoesNotContain ("gui_score:", shown);
		Assert.DoesNotContain ("explosion(Clone)", shown);
		// Seed 2 draws 19 first: ter_air_1, a pit with a death trigger.
		Game (seed: 2);
		Assert.Contains ("death\nsound explosion\n", Play ("wait 5"));
	}

	[Fact]
	public void TapAfterASecondKeepsTheBestAndRestarts () {
		Game ();
		Play ("wait 4.2");
		int score = GameObject.Find ("gui_score").GetComponent<Score> ().score;
		// A tap less than a second after the death (death near 4.2 s) must not restart the game.
		Assert.DoesNotContain ("scene Game", Play ("tap 960 540", "wait 0.7"));
		Assert.Contains ("tap_to_play shown", Play ("wait 0.5"));
		Assert.Contains ("scene Game", Play ("tap 960 540", "wait 0.6"));
		Assert.Equal (score, PlayerPrefs.GetInt ("Highscore"));
	}

	[Fact]
	public void EveryThirdDeathShowsAnInterstitialAndALowerScoreIsNotKept () {
		Game ("Highscore=1000");
		string shown = "";
		for (int death = 1; death <= 6; death++)
			shown += Play ("wait 15", "tap 960 540", "wait 0.6");
		Assert.Equal (6, Count (shown, "sound explosion"));
		Assert.Equal (2, Count (shown, "Chartboost interstitial shown: a"));
		Assert.Equal (1000, PlayerPrefs.GetInt ("Highscore"));
	}

	[Fact]
	public void BackButtonGoesToMenuAndEscapeQuits () {
		Game ();
		string shown = Play ("tap 110 990", "wait 0.1");
		Assert.Contains ("sound button", shown);
		Assert.DoesNotContain ("scene Menu", shown);
		Assert.Contains ("scene Menu", Play ("wait 0.2"));
		Game ();
		// 1560 is pause (offset 6); back pressed while paused must still lead to a playable Game
		// scene.
		Assert.Contains ("scene Game", Play ("tap 1560 990", "tap 110 990", "wait 0.3", "tap 960 540", "wait 0.3"));
		Game ();
		Assert.EndsWith ("quit\n", Play ("key escape 0.1"));
	}

	[Fact]
	public void VolumeButtonTogglesAndIsReadAtSceneStart () {
		Game ();
		// 1410 is the volume button (offset 4.5).
		string shown = Play ("tap 1410 990");
		Assert.Contains ("btn_volume sprite volume_off", shown);
		Assert.DoesNotContain ("sound button", shown);
		Assert.Equal ("False", PlayerPrefs.GetString ("Volume"));
		Assert.Equal (0, AudioListener.volume);
		Assert.Contains ("btn_volume sprite volume_off", Play ("tap 110 990", "wait 0.3", "tap 960 540", "wait 0.3"));
		Assert.Equal (0, AudioListener.volume);
		shown = Play ("tap 1410 990");
		Assert.Contains ("sound button\nbtn_volume sprite volume_on", shown);
		Assert.Equal ("True", PlayerPrefs.GetString ("Volume"));
		Assert.Equal (1, AudioListener.volume);
	}

	[Fact]
	public void VolumeButtonLeavesAnotherStoredValueAlone () {
		Game ();
		PlayerPrefs.SetString ("Volume", "Loud");
		// A stored value other than True or False must be left as it is and the icon must not
		// change.
		Assert.DoesNotContain ("btn_volume", Play ("tap 1410 990"));
		Assert.Equal ("Loud", PlayerPrefs.GetString ("Volume"));
		Assert.Equal (1, AudioListener.volume);
	}

	[Fact]
	public void PauseStopsTimeUntilTappedAgain () {
		Game ();
		Assert.Contains ("btn_pause sprite play", Play ("wait 1", "tap 1560 990"));
		float camera = At ("Main Camera").x;
		Assert.DoesNotContain ("gui_score:", Play ("wait 1"));
		Assert.Equal (camera, At ("Main Camera").x);
		Assert.Contains ("btn_pause sprite pause", Play ("tap 1560 990"));
		Play ("wait 0.5");
		Assert.True (At ("Main Camera").x > camera + 5);
	}

	[Fact]
	public void FeedbackButtonOpensTheMailComposer () {
		Game ();
		// 1710 is the feedback button (offset 7.5).
		Assert.Contains ("e-mail composer: to feedback@games-support.example, subject \"Feedback for ", Play ("tap 1710 990"));
	}

	[Fact]
	public void MoreAppsButtonShowsTheMoreAppsPage () {
		Game ();
		// 1860 is the more-apps button (offset 9).
		Assert.Contains ("Chartboost more apps page shown", Play ("tap 1860 990"));
	}
}
