/*
 * Runs a step-by-step touch-controls tutorial when touch input is enabled in options. It first
 * hides all controls, then pauses time and shows the left stick with its note. Moving the left
 * stick lets time run for one second before the right stick shows, and moving that does the same
 * before the jump button shows. Pressing the jump button restores the sticks, resumes time and
 * destroys this object. Which note is active marks the current step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using InControl;

public class TutorialTouch : MonoBehaviour {

    public GameObject leftStick;
    public GameObject rightStick;
    public GameObject jumpControls;
    public GameObject leftStickNote;
    public GameObject rightStickNote;
    public GameObject jumpNote;

    void OnEnable ()
    {
        Invoke("HideControls", 0.1f);
        Invoke("StartControl", 1.51f);
    }
	
    public void HideControls ()
    {
        if (OptionsManager.options.touch)
        {
            leftStick.SetActive(false);
            rightStick.SetActive(false);
            jumpControls.SetActive(false);
            leftStickNote.SetActive(false);
            rightStickNote.SetActive(false);
            jumpNote.SetActive(false);
        }
    }

    public void StartControl()
    {
        if (OptionsManager.options.touch)
        {
            // With timeScale at 0, Update still runs and polls input, but scaled-time waits stall,
            // so each step sets timeScale to 1 before its one-second wait.
            Time.timeScale = 0;
            leftStick.SetActive(true);
            leftStickNote.SetActive(true);
        }
    }

    
    private void Update()
    {
        if (InputManager.ActiveDevice.LeftStick && leftStickNote.activeInHierarchy)
        {
            StartCoroutine(RightStick());
        }

        if (InputManager.ActiveDevice.RightStick && rightStickNote.activeInHierarchy)
        {
            StartCoroutine(JumpButton());
        }

        if (InputManager.ActiveDevice.Action1.IsPressed && jumpNote.activeInHierarchy)
        {
            EndTutorial();
        }
    }

    // Controls Right Stick Tutorial
    IEnumerator RightStick()
    {
        // Hiding the note first keeps Update from starting this coroutine again on following
        // frames.
        leftStickNote.SetActive(false);
        Time.timeScale = 1;
        yield return new WaitForSeconds(1);
        Time.timeScale = 0;
        leftStick.SetActive(false);
        rightStickNote.SetActive(true);
        rightStick.SetActive(true);
    }

    // Controls Jump Tutorial
    IEnumerator JumpButton ()
    {
        leftStick.SetActive(true);
        rightStickNote.SetActive(false);

        Time.timeScale = 1;
        yield return new WaitForSeconds(1);
        Time.timeScale = 0;

        leftStick.SetActive(false);
        rightStick.SetActive(false);
        jumpControls.SetActive(true);
        jumpNote.SetActive(true);
    }

    // Ends Tutorial
    void EndTutorial()
    {
        leftStick.SetActive(true);
        rightStick.SetActive(true);
        jumpNote.SetActive(false);
        Time.timeScale = 1;
        Destroy(gameObject);
    }
}
