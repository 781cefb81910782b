// What Unity's scene files and inspector would hold for the three scenes and the prefabs, with
// blank placeholder art: sprites and clips that only have a name.
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Scenes {

	const int groundLayer = 8;

	// Spikes on each of TerrainSpawner's pieces in turn; the air pieces have a deadly pit instead.
	static readonly int[] spikes = { 1, 1, 2, 2, 2, 2, 2, 3, 3, 0, 0, 0, 0, 0, 0 };

	static AudioClip buttonSound, jumpSound, explosionSound;
	/// <summary>
	/// pieceFields[i] takes spikes[i], so spikes needs at least as many entries as there are fields
	/// starting with "ter_", or Register throws.
	/// </summary>
	static FieldInfo[] pieceFields = typeof (TerrainSpawner).GetFields ().Where (f => f.Name.StartsWith ("ter_")).ToArray ();
	static GameObject[] pieces;
	static GameObject sound;
	static ParticleSystem explosion;

	/// <summary>
	/// Gives an asset that carries only a name, which is what the sound and sprite prints show.
	/// </summary>
	static T Blank<T> (string name) where T : Object, new () => new T { name = name };

	// Makes the prefabs and registers the scenes' builders.
	public static void Register () {
		buttonSound = Blank<AudioClip> ("button");
		jumpSound = Blank<AudioClip> ("jump");
		explosionSound = Blank<AudioClip> ("explosion");
		// These are made while no level is being built, so the GameObject constructor keeps them
		// out of the scene and they act as prefabs.
		sound = new GameObject ("sound");
		sound.AddComponent<MusicManager> ();
		sound.AddComponent<AudioSource> ();
		explosion = new GameObject ("explosion").AddComponent<ParticleSystem> ();
		pieces = new GameObject[pieceFields.Length];
		for (int i = 0; i < pieces.Length; i++)
			pieces[i] = Piece (pieceFields[i].Name, spikes[i], pieceFields[i].Name.Contains ("air"));
		// Application.LoadLevel names one of these keys, and Host runs the matching builder at the
		// start of the next frame.
		Host.levels["Loader"] = LoaderScene;
		Host.levels["Menu"] = MenuScene;
		Host.levels["Game"] = GameScene;
	}

	// A 30-unit piece of ground from its own x onwards.
	static GameObject Piece (string name, int spikeCount, bool pit) {
		GameObject piece = new GameObject (name);
		piece.AddComponent<TerrainDestroyer> ();
		if (pit) {
			// Two 13-wide slabs centred at 6.5 and 23.5 cover x = 0 to 13 and 17 to 30. That
			// leaves a 4-unit gap, and the 4-wide deadly box at x = 15 fills it two units below.
			Ground (piece, 6.5f, 13);
			Ground (piece, 23.5f, 13);
			Deadly ("death", piece, 15, -2, 4);
		} else
			Ground (piece, 15, 30);
		for (int k = 1; k <= spikeCount; k++)
			Deadly ("spike", piece, 30f * k / (spikeCount + 1), 1, 1);
		return piece;
	}

	static void Ground (GameObject parent, float x, float width) {
		// Layer 8 is the only bit in the mask the player's whatIsGround gets below (1 << 8 = 256),
		// so only these slabs count as ground.
		Box ("ground", parent, x, 0, width, 1, false).layer = groundLayer;
	}

	static void Deadly (string name, GameObject parent, float x, float y, float width) {
		GameObject trigger = Box (name, parent, x, y, width, 1, true);
		trigger.AddComponent<Collision> ().explosion = explosionSound;
		trigger.AddComponent<AudioSource> ();
	}

	static GameObject Box (string name, GameObject parent, float x, float y, float width, float height, bool trigger) {
		GameObject o = new GameObject (name);
		// With no parent the object is top-level, and its localPosition is its world position.
		if (parent != null)
			o.transform.parent = parent.transform;
		o.transform.localPosition = new Vector3 (x, y, 0);
		BoxCollider2D box = o.AddComponent<BoxCollider2D> ();
		box.size = new Vector2 (width, height);
		box.isTrigger = trigger;
		return o;
	}

	static GameObject Text (string name) {
		GameObject o = new GameObject (name);
		o.AddComponent<GUIText> ();
		return o;
	}

	static void LoaderScene () {
		GameObject loader = new GameObject ("Loader");
		loader.AddComponent<Loader> ();
		loader.AddComponent<DontDestroy> ();
	}

	static void MenuScene () {
		GameObject menu = new GameObject ("Menu");
		menu.AddComponent<Menu> ().buttonSound = buttonSound;
		menu.AddComponent<AudioSource> ();
		Text ("gui_highscore").AddComponent<Highscore> ();
	}

	static void GameScene () {
		GameObject cam = new GameObject ("Main Camera");
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3 (0, 3, -10);
		cam.AddComponent<Camera> ();
		cam.AddComponent<CameraSetup> ();
		cam.AddComponent<CameraVelocity> ();
		// gravityScale 0 keeps Host's Step from pulling the camera down, while its velocity still
		// moves it.
		cam.AddComponent<Rigidbody2D> ().gravityScale = 0;

		// Across the top of the view: at screen x = 960 + 100 × x, y = 990.
		GameObject nav = new GameObject ("Game Nav");
		nav.AddComponent<AudioSource> ();
		GameNav gameNav = nav.AddComponent<GameNav> ();
		string[] buttons = { "back", "volume", "pause", "feedback", "moreapps" };
		float[] buttonX = { -8.5f, 4.5f, 6, 7.5f, 9 };
		for (int i = 0; i < buttons.Length; i++) {
			// Each button is a child of the camera, 4.5 units up. Back at x = -8.5 lands at screen
			// x 110 and volume at 4.5 lands at 1410, the points the tests tap.
			GameObject button = Box ("btn_" + buttons[i], cam, buttonX[i], 4.5f, 1, 1, true);
			button.AddComponent<SpriteRenderer> ();
			// GameNav needs a public field for each name in buttons, or GetField gives null and
			// SetValue throws.
			typeof (GameNav).GetField (buttons[i]).SetValue (gameNav, button);
		}
		gameNav.buttonSound = buttonSound;
		gameNav.volumeOn = Blank<Sprite> ("volume_on");
		gameNav.volumeOff = Blank<Sprite> ("volume_off");
		gameNav.imagePaused = Blank<Sprite> ("pause");
		gameNav.imageUnpause = Blank<Sprite> ("play");
		// These lookups must follow the loop, because it is the loop that fills volume and pause.
		gameNav.spriteRendererVolume = gameNav.volume.GetComponent<SpriteRenderer> ();
		gameNav.spriteRendererPaused = gameNav.pause.GetComponent<SpriteRenderer> ();

		// At the camera's speed, so the player stays in view; a jump clears a spike.
		GameObject player = Box ("Player", null, -5, 1, 1, 1, false);
		player.tag = "Player";
		PlayerControl control = player.AddComponent<PlayerControl> ();
		control.speed = 12;
		control.jumpSound = jumpSound;
		// At y = -0.5 the check sits on the player's bottom edge, where a 1-high box meets the
		// ground.
		control.groundCheck = new GameObject ("groundCheck").transform;
		control.groundCheck.parent = player.transform;
		control.groundCheck.localPosition = new Vector3 (0, -0.5f, 0);
		// whatIsGround is not public on PlayerControl, so only reflection with NonPublic reaches
		// it.
		typeof (PlayerControl).GetField ("whatIsGround", BindingFlags.Instance | BindingFlags.NonPublic).SetValue (control, (LayerMask)(1 << groundLayer));
		player.AddComponent<AudioSource> ();
		Rigidbody2D body = player.AddComponent<Rigidbody2D> ();
		body.mass = 2;
		body.gravityScale = 3;

		// Ground level is y = 0, spawnYPos as it stands.
		Ground (null, 5, 50);
		TerrainSpawner spawner = new GameObject ("Terrain Spawner").AddComponent<TerrainSpawner> ();
		for (int i = 0; i < pieces.Length; i++)
			pieceFields[i].SetValue (spawner, pieces[i]);

		Text ("gui_score").AddComponent<Score> ();

		GameOver gameOver = new GameObject ("Game Over").AddComponent<GameOver> ();
		gameOver.playerDead = false;
		gameOver.tapToPlay = new GameObject ("tap_to_play").AddComponent<SpriteRenderer> ();
		gameOver.tapToPlay.enabled = false;
		gameOver.soundPrefab = sound.transform;

		new GameObject ("Particle Effects").AddComponent<ParticleEffectHelper> ().particleEffect = explosion;
	}
}
