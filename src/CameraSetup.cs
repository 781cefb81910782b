using UnityEngine;

public class CameraSetup : MonoBehaviour {

	// Use this for initialization
	void Start () {

		//Keep Screen Active on Mobile so Game doesn't Pause
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		float devicewidth = 1920f; // Width of your UI in Units
		float deviceheight = 1080f; // Height of your UI in Units
		int pixlesPerUnits = 100; // How many Pixels per Units of the sprite

		float targetaspect = devicewidth / deviceheight;
		float windowaspect = (float)Screen.width / Screen.height;

		// Wider screens than 16:9 keep the full 1080-unit height; narrower ones grow the view so
		// the full width still fits. Example: 4:3 gives 1.778/1.333 = 1.33, so size 5.4 becomes
		// 7.2.
		if (windowaspect >= targetaspect)
			Camera.main.orthographicSize = deviceheight / 2f / pixlesPerUnits;
		else
		{
			float differenceInSize = targetaspect / windowaspect;
			Camera.main.orthographicSize = deviceheight / 2f / pixlesPerUnits * differenceInSize;
		}

	}
}
