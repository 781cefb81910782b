/*
 * Marks its game object to survive scene loads once Start runs.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour {

	void Start () {
	
		DontDestroyOnLoad(this);
	}
	
	void Update () {
	
	}
}
