/*
 * Destroys this object once it is more than 64 units left of the Main Camera on x.
 */
using UnityEngine;

public class TerrainDestroyer : MonoBehaviour {

	private GameObject cam;

	void Start () {
	
		cam = GameObject.Find ("Main Camera");

	}

	void Update () {
	
		Vector3 pos = transform.position;

		if(pos.x < cam.transform.position.x - 64f){
			Destroy(gameObject);
		}
	}
}
