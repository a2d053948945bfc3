/*
 * Registers a new account with a remote script using the name, email and password fields.
 * GetDetails hands the fields to CreateAccount, which sets loggingIn so that Update animates the
 * progress slider, and then starts PostCreateAccount. The coroutine signs the request with an MD5
 * hash and posts it. It then reads keywords in the reply to either switch to the login canvas or
 * show the name and email markers. CheckTerms and Register swap between the terms panel and the
 * registration panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine.EventSystems;

public class ClientRegistration : MonoBehaviour {
    public InputField username;
    public InputField emailAddress;
    public InputField password;
    public GameObject emailCheck;
    public GameObject emailValid;
    public GameObject usernameCheck;
    public Slider loginSlider;
    public GameObject registrationCanvas;
    public GameObject loginCanvas;
    public Text loginText;
    public GameObject loginButton;
    public GameObject registerPanel;
    public GameObject termsPanel;
    public bool loggingIn;
    public Toggle mailingToggle;
    public string postURL;
    const string SECRET_KEY = "YOUR_SECRET_KEY";
    const string ADD_USER_URL = "http://scores.example/evocore/adduser.php?";
    /// <summary>
    /// Sent as the mailing field. AgreeMailing keeps it in step with mailingToggle as "True" or
    /// "False".
    /// </summary>
    public string agreeMailing = "True";

    public void GetDetails () {
        CreateAccount (username.text, password.text, emailAddress.text);
        // The markers are hidden once the request has been started; the reply turns a marker back
        // on if it names that field.
        emailCheck.SetActive (false);
        usernameCheck.SetActive (false);
    }

    public void CheckTerms () {
        termsPanel.SetActive (true);
        registerPanel.SetActive (false);
    }

    public void Register () {
        registerPanel.SetActive (true);
        termsPanel.SetActive (false);
    }

    public void ValidEmail () {
        // Only checks for an @ sign. emailValid is the warning shown when the sign is missing.
        if (emailAddress.text.Contains ("@")) {
            emailValid.SetActive (false);
        } else {
            emailValid.SetActive (true);
        }
    }

    public void AgreeMailing () {
        if (mailingToggle.isOn) {
            agreeMailing = "True";
        } else {
            agreeMailing = "False";
        }
    }

    void Update () {
        // While a request is pending, the slider climbs one unit per frame and wraps to zero at
        // maxValue, so a maxValue of 100 gives a 100-frame cycle.
        if (loggingIn) {
            loginSlider.gameObject.SetActive (true);
            loginSlider.value += 1;
            if (loginSlider.value == loginSlider.maxValue) {
                loginSlider.value = 0;
            }
        } else {
            loginSlider.gameObject.SetActive (false);
        }
    }

    public void CreateAccount (string name, string passwordResult, string email) {
        // Tests the input fields rather than the parameters. If any field is empty, nothing is
        // sent and loggingIn is left unchanged.
        if (username.text != string.Empty && emailAddress.text != string.Empty && password.text != string.Empty) {
            loggingIn = true;
            StartCoroutine (PostCreateAccount (name, passwordResult, email));
        }
    }

    IEnumerator PostCreateAccount (string name, string password, string email) {
        using (MD5 md5Hash = MD5.Create ()) {
            // The hash covers name, password and SECRET_KEY joined in that order.
            string hash = GetMd5Hash (md5Hash, name + password + SECRET_KEY);
            // The same fields travel both in the query string and in the form body.
            postURL = ADD_USER_URL + "name=" + WWW.EscapeURL (name) + "&email=" + WWW.EscapeURL (email) + "&mailing=" + WWW.EscapeURL (agreeMailing) + "&hash=" + WWW.EscapeURL (hash);
            WWWForm form = new WWWForm ();
            form.AddField ("name", name);
            form.AddField ("password", password);
            form.AddField ("email", email);
            form.AddField ("mailing", agreeMailing);
            form.AddField ("hash", hash);
            WWW hsPost = new WWW (postURL, form);
            yield return hsPost;
            if (hsPost.error != null) {
                Debug.Log ("Error adding user: " + hsPost.error);
                loggingIn = false;
            }
            // The reply checks below are separate ifs, so a reply containing several keywords runs
            // every matching branch. A reply that matches none leaves loggingIn true and the
            // slider running.
            if (hsPost.text.Contains ("Successful")) {
                loggingIn = false;
                Debug.Log ("user " + name + " registered successfully");
                loginCanvas.SetActive (true);
                loginText.gameObject.SetActive (true);
                loginText.text = "Registration Successful";
                registrationCanvas.SetActive (false);
                // Focus moves to the login button so that keyboard and controller navigation start
                // there.
                EventSystem.current.SetSelectedGameObject (loginButton);
                EventSystem.current.firstSelectedGameObject = loginButton;
            }

            if (hsPost.text.Contains ("name")) {
                loggingIn = false;
                usernameCheck.SetActive (true);
            }

            if (hsPost.text.Contains ("email")) {
                loggingIn = false;
                emailCheck.SetActive (true);
            }
        }
    }

    private string GetMd5Hash (MD5 md5Hash, string input) {
        byte[] data = md5Hash.ComputeHash (Encoding.UTF8.GetBytes (input));
        StringBuilder sBuilder = new StringBuilder ();
        // Each byte becomes two lowercase hex digits, for example 10 gives "0a", so the 16-byte
        // MD5 digest yields 32 characters.
        for (int i = 0; i < data.Length; i++) {
            sBuilder.Append (data[i].ToString ("x2"));
        }
        return sBuilder.ToString ();
    }
}
