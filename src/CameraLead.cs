/*
 * Each frame, eases the camera's local position and rotation toward one of four preset poses,
 * chosen by the sign of the move input, the inside flag and, when inside, the aim direction.
 */
using UnityEngine;
public class CameraLead : MonoBehaviour {
	[Header("Adjusments")]
	public Vector3 leftPos;
	public Vector3 outsideRotation;
	public Vector3 rightPos;
	public Vector3 interiorLeftPOS;
	public Vector3 insideLeftRot;
	public Vector3 interiorRightPOS;
	public Vector3 insideRightRot;
	public bool inside;
	public float speed;
	void Start () {	
	}
	void Update () {
		// When leftRight is exactly zero, neither block runs and the camera holds its current
		// pose.
		if (PlayerInput.inputManager.leftRight > 0) {
			if (inside == false) {
				// t is speed times deltaTime, so speed 5 at 60 fps closes about 8% of the
				// remaining gap per frame.
				transform.localPosition = Vector3.Lerp (transform.localPosition, rightPos, speed * Time.deltaTime);
				transform.localRotation = Quaternion.Slerp (transform.localRotation, Quaternion.Euler (outsideRotation), speed * Time.deltaTime);
			}
			if (inside == true) {
				// Inside, aim overrides movement. Moving right while aiming left falls through to
				// the next check and takes the left interior pose, while zero aim follows the move
				// side.
				if (PlayerInput.inputManager.aimX > 0 || PlayerInput.inputManager.aimX == 0) {
					transform.localPosition = Vector3.Lerp (transform.localPosition, interiorRightPOS, speed * Time.deltaTime);
					transform.localRotation = Quaternion.Slerp (transform.localRotation, Quaternion.Euler (insideRightRot), speed * Time.deltaTime);
				}
			}
			if (inside == true && PlayerInput.inputManager.aimX < 0) {
				transform.localPosition = Vector3.Lerp (transform.localPosition, interiorLeftPOS, speed * Time.deltaTime);
				transform.localRotation = Quaternion.Slerp (transform.localRotation, Quaternion.Euler (insideLeftRot), speed * Time.deltaTime);
			}
		}
		if (PlayerInput.inputManager.leftRight < 0) {
			if (inside == false) {
				transform.localPosition = Vector3.Lerp (transform.localPosition, leftPos, speed * Time.deltaTime);
				transform.localRotation = Quaternion.Slerp (transform.localRotation, Quaternion.Euler (outsideRotation), speed * Time.deltaTime);
			}
			// Mirrors the right-move block: aiming right overrides a left move, and the aimX
			// checks are exclusive, so only one pose applies.
			if (inside == true && PlayerInput.inputManager.aimX > 0) {
				transform.localPosition = Vector3.Lerp (transform.localPosition, interiorRightPOS, speed * Time.deltaTime);
				transform.localRotation = Quaternion.Slerp (transform.localRotation, Quaternion.Euler (insideRightRot), speed * Time.deltaTime);
			}
			if (inside == true) {
				if (PlayerInput.inputManager.aimX < 0 || PlayerInput.inputManager.aimX == 0) {
					transform.localPosition = Vector3.Lerp (transform.localPosition, interiorLeftPOS, speed * Time.deltaTime);
					transform.localRotation = Quaternion.Slerp (transform.localRotation, Quaternion.Euler (insideLeftRot), speed * Time.deltaTime);
				}
			}
		}
	}
}
