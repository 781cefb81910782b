/*
 * Pushes the Rigidbody2D right at speed every physics step and keeps its vertical velocity;
 * GameOver sets speed to 0 when the player dies.
 */
using UnityEngine;

public class CameraVelocity : MonoBehaviour {

	public float speed = 12;

	private Vector3 temp;

	void Start () {

		temp.x = -5.52f;
		temp.y = transform.position.y;
		temp.z = transform.position.z;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void FixedUpdate () {

		rigidbody2D.velocity = new Vector2 (speed, rigidbody2D.velocity.y);

	}
}
