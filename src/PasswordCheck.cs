/*
 * Shows a warning while the password and confirmation fields differ. The comparison is exact and
 * case-sensitive.
 */
using UnityEngine;
using UnityEngine.UI;

public class PasswordCheck : MonoBehaviour {
    public InputField password;
    public InputField verifyPassword;
    public GameObject warning;

    public void PasswordCheckAction () {
        if (password.text == verifyPassword.text) {
            warning.SetActive (false);
        } else {
            warning.SetActive (true);
        }
    }
}
