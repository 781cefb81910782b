/*
 * Mutes the listener if Volume is saved as "False", and keeps this object alive across scene
 * loads.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour {

	string volumeSetting;
	
	void Awake () {
		volumeSetting = PlayerPrefs.GetString("Volume");
		if(volumeSetting == "False"){
			AudioListener.volume = 0;
		}
		
		DontDestroyOnLoad(this.gameObject);
	}
}
