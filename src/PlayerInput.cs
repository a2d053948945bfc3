/*
 * Each frame, samples the active InControl device into fields that other scripts read through the
 * static instance, and toggles pause on the start command.
 */
using UnityEngine;
public class PlayerInput : MonoBehaviour {
	public static PlayerInput inputManager;
	[Header("Do Not Modify")]
	public float leftRight;
	public float aimX;
	public float aimY;
	public bool jump;
	public bool jumpAvaliable;
	public bool startPressed;
	void Start () {
		if (inputManager == null) {
			inputManager = this;
		} else {
			Destroy (gameObject);
		}
	}
	void Update () {
		// SmoothStep eases t: at 60 fps t is 0.15, eased to about 0.061, so leftRight closes about
		// 6% of the gap per frame.
		leftRight = Mathf.SmoothStep(leftRight, InControl.InputManager.ActiveDevice.LeftStickX.Value, 9 * Time.deltaTime);
		jump = InControl.InputManager.ActiveDevice.Action1.IsPressed;
		aimX = InControl.InputManager.ActiveDevice.RightStickX.Value;
		aimY = InControl.InputManager.ActiveDevice.RightStickY.Value;
		if (InControl.InputManager.ActiveDevice.CommandWasPressed && startPressed == false && UIManager.uiManager.uI.activeInHierarchy) {
			// Setting startPressed makes the unpause check below skip this frame, and it stays set
			// until the command is released.
			startPressed = true;
			UIManager.uiManager.PauseGame ();
		}
		if (InControl.InputManager.ActiveDevice.CommandWasPressed && startPressed == false && UIManager.uiManager.pauseUI.activeInHierarchy) {
			startPressed = true;
			UIManager.uiManager.UnPause ();
		}
		if (InControl.InputManager.ActiveDevice.CommandWasReleased) {
			startPressed = false;
		}
	}
}
