/*
 * Sets up the menu scene on load by starting menu music. If a login already happened, it opens the
 * main menu directly; otherwise it shows the begin button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ReturnToMenu : MonoBehaviour {
    public GameObject startCanvas;
    public GameObject loginCanvas;
    public GameObject menuCanvas;
    public Button startButton;
    public GameObject beginButton;

    private void Start () {
        // Resets timeScale to 1 so the menu runs at normal speed whatever the previous scene left.
        Time.timeScale = 1;
        Invoke ("MenuSwitch", 0.01f);
    }

    public void MenuSwitch () {
        MusicManager.musicManager.MenuMusic ();
        if (OptionsManager.options.loggedIn) {
            menuCanvas.SetActive (true);
            EventSystem.current.SetSelectedGameObject (startButton.gameObject);
            EventSystem.current.firstSelectedGameObject = startButton.gameObject;
            startCanvas.SetActive (false);
            // Relies on a LoginScripts component on loginCanvas to refill the name and gold
            // labels.
            loginCanvas.GetComponent<LoginScripts> ().UpdateUsernames ();
        } else {
            beginButton.gameObject.SetActive (true);
        }
    }
}
