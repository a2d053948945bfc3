using UnityEngine;
public class PlayerMovement : MonoBehaviour {
	CharacterController controller;
	[Header("Req Assigns")]
	public GameObject player;
	public float turnSpeed;
	[Header("Do Not Edit")]
	public Vector3 moveVector;
	public Vector3 leftRot;
	public Vector3 rightRot;
	public float leftRight;
	Quaternion leftQ;
	Quaternion rightQ;
	public float gravity = 9.8f;
	public float jumpSpeed = 10.0f;
	private float vSpeed;
	void Start () {
		controller = GetComponent<CharacterController> ();
		leftRot = new Vector3 (0f, 0f, 0f);
		leftQ = Quaternion.Euler (leftRot);
		rightRot = new Vector3 (0f, 180f, 0f);
		rightQ = Quaternion.Euler (rightRot);
	}
	void FixedUpdate () {
		if (controller.isGrounded == true) {
			if (PlayerInput.inputManager.jump == false) {
				PlayerInput.inputManager.jumpAvaliable = true;
			}
			vSpeed = 0;
			if (PlayerInput.inputManager.jump == true && PlayerInput.inputManager.jumpAvaliable) {
				PlayerInput.inputManager.jumpAvaliable = false;
				vSpeed = jumpSpeed;
			}
		}
		vSpeed -= gravity * Time.deltaTime;
		leftRight = PlayerInput.inputManager.leftRight;
		if (PlayerInput.inputManager.aimX == 0) {
			if (leftRight < -0.01f) {
				player.transform.rotation = Quaternion.RotateTowards (player.transform.rotation, rightQ, turnSpeed * Time.deltaTime);
			}
			if (leftRight > 0.01f) {
				player.transform.rotation = Quaternion.RotateTowards (player.transform.rotation, leftQ, turnSpeed * Time.deltaTime);
			}
		} else {
			if (PlayerInput.inputManager.aimX < 0) {
				player.transform.rotation = Quaternion.RotateTowards (player.transform.rotation, rightQ, turnSpeed * Time.deltaTime);
			}
			if (PlayerInput.inputManager.aimX > 0) {
				player.transform.rotation = Quaternion.RotateTowards (player.transform.rotation, leftQ, turnSpeed * Time.deltaTime);
			}
		}
		moveVector.x = leftRight / 10;
		moveVector.y = vSpeed * Time.deltaTime;
		controller.Move (moveVector);
		if (transform.position.z != 0) {
			    transform.SetPositionAndRotation (new Vector3 (transform.position.x, transform.position.y, 0f), transform.rotation);
		}
	}
}
