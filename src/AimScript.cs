/*
 * Each frame, eases this object's Z tilt toward the right stick's vertical value with Slerp, and
 * turns the head, when one is set, to face the gun point.
 */
using UnityEngine;
public class AimScript : MonoBehaviour {
	private float aimY;
	[Header("Adjust to Speed up Aiming")]
	public float speed;
	public GameObject head;
	public GameObject gunPoint;
	public GameObject player;
	private Vector3 aimAngle;
	void Start () {
	}
	void Update () {
		aimY = PlayerInput.inputManager.aimY;
		if (player == null) {
				// With no player the target rotation is local: aimY 1 gives 90° and -0.5 gives
				// -45° about Z.
				aimAngle = new Vector3 (0f, 0f, aimY * 90f);
				transform.localRotation = Quaternion.Slerp (transform.localRotation, Quaternion.Euler (aimAngle), speed * Time.deltaTime);
		} else {
				aimAngle = new Vector3 (player.transform.eulerAngles.x, player.transform.eulerAngles.y, aimY * 90f);
				transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.Euler (aimAngle), speed * Time.deltaTime);
		}
		if (head != null) {
			head.transform.LookAt (gunPoint.transform, Vector3.up);
		}
	}
}
