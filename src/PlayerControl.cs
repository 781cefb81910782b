/*
 * Each physics step checks for ground with a circle overlap at groundCheck and forces a constant
 * forward speed. While W, space or any touch is held on the ground, it adds upward force.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour {

	public AudioClip jumpSound;

	public float speed = 7f;
	public float jumpForce = 900f;
	
	[SerializeField] private LayerMask whatIsGround;
	public Transform groundCheck;
	private float groundedRadius = 0.2f;
	private bool grounded = false;
	
	private float jumpCounter = 0;
	
	public GameObject back;
	public GameObject volume;


	void Awake () {

		
	}

	// Use this for initialization
	void Start () {

	}

	void FixedUpdate () {

		grounded = Physics2D.OverlapCircle (groundCheck.position, groundedRadius, whatIsGround);

		// This counts seconds since the last jump sound. The sound plays only after more than 0.25
		// s, so holding jump across several grounded steps does not replay it each step.
		jumpCounter += Time.deltaTime;

		rigidbody2D.velocity = new Vector2 (speed, rigidbody2D.velocity.y);

		if (Input.GetKey ("w") || Input.GetKey ("space")) {

			if (grounded) {

				rigidbody2D.AddForce(new Vector2(0,jumpForce));
				
				if(jumpCounter > 0.25){
					audio.PlayOneShot (jumpSound);
					jumpCounter = 0;
				}
			}
		}

		if (Input.touchCount > 0) {

			if (grounded) {

				rigidbody2D.AddForce(new Vector2(0,jumpForce));
				
				if(jumpCounter > 0.25){
					audio.PlayOneShot (jumpSound);
					jumpCounter = 0;
				}
			}
		}
	}
}
