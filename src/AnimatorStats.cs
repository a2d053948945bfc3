/*
 * Drives the animator's Running, Jump, Land and Grounded parameters from controller input, with a
 * downward raycast against the Terrain layer deciding whether the character is grounded.
 */
using UnityEngine;
public class AnimatorStats : MonoBehaviour {
	float currentSpeed;
	public float runSpeed;
	bool idle;
	public float speed;
	public GameObject player;
	public GameObject playerRoot;
	public GameObject rayObj;
	public bool grounded;
	public float distance;
	bool jumping;
	private Animator anim;
	void Start () {
		anim = GetComponent<Animator> ();
	}
	void Update () {
		currentSpeed = anim.GetFloat("Running");
		if (grounded) {
			// Jumping clears only once the button is released on the ground, so holding the button
			// does not trigger another jump on landing.
			if (!InControl.InputManager.ActiveDevice.Action1.IsPressed) {
				jumping = false;
			}
			anim.SetTrigger ("Land");
		}
		// This reads the quaternion's y component, not an angle; at 180° about Y it equals 1, so
		// the stick input is negated for the flipped facing.
		if (player.transform.localRotation.y > -1 && player.transform.localRotation.y < 1) {
			runSpeed = InControl.InputManager.ActiveDevice.LeftStickX;
		} else {
			runSpeed = -InControl.InputManager.ActiveDevice.LeftStickX;
		}
		anim.SetFloat("Running", Mathf.Lerp (currentSpeed, runSpeed, speed * Time.deltaTime));
		if (InControl.InputManager.ActiveDevice.Action1.IsPressed && grounded == true && jumping == false) {
			jumping = true;
			anim.ResetTrigger ("Land");
			anim.SetTrigger ("Jump");
		}
	}
	void FixedUpdate(){
		Debug.DrawRay (rayObj.transform.position, Vector3.down * 1, Color.red, 0.01f);
		RaycastHit hit;
		LayerMask mask = LayerMask.GetMask("Terrain");
		if (Physics.Raycast (rayObj.transform.position, Vector3.down, out hit, distance, mask)) {
			grounded = true;
		} else {
			grounded = false;
		}
		anim.SetBool ("Grounded", grounded);
	}
}
