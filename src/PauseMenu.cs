using UnityEngine;

/// <summary>
/// The pause menu's own object: MenuOff hides it and lets time run again.
/// </summary>
public class PauseMenu : MonoBehaviour {

    public void MenuOff () {
        gameObject.SetActive (false);
        Time.timeScale = 1f;
    }
}
