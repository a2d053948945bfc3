/*
 * Links the login form to OptionsManager. It prefills the saved username, stores the entered
 * credentials and the remember flag, and copies the username and gold into every listed label.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoginScripts : MonoBehaviour {

    public InputField username;
    public InputField password;
    public Text[] usernameField;
    public Text[] goldField;
    public Toggle rememberMeToggle;

    void Start () {

    }

    public void CheckRemember () {
        OptionsManager.options.LoadData ();
        // Leaves the field as typed when no saved username exists.
        if (OptionsManager.options.username != null) {
            username.text = OptionsManager.options.username;
        }
    }

    public void OptionsManagerUpdate () {
        OptionsManager.options.username = username.text;
        OptionsManager.options.password = password.text;
        OptionsManager.options.RememberMe = rememberMeToggle.isOn;
        OptionsManager.options.SaveData ();
    }

    public void UpdateUsernames () {
        foreach (Text t in usernameField) {
            // Concatenating with an empty string turns a null username into an empty label.
            t.text = "" + OptionsManager.options.username;
        }
        foreach (Text t in goldField) {
            t.text = "" + OptionsManager.options.gold;
        }
    }
}
