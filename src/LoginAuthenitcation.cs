/*
 * Logs a user in against a remote script and loads their profile on success. CheckAuthority starts
 * PostLoginAccount and sets loggingIn, which makes Update animate the progress slider. The reply
 * picks one of three outcomes. A network error shows a service message, and a reply containing
 * "Verified" fills OptionsManager and opens the main menu. Anything else shows an
 * incorrect-credentials message. A verified login also starts PostDateUpdate.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine.EventSystems;

public class LoginAuthenitcation : MonoBehaviour {

    public GameObject mainMenu;
    public GameObject loginPanel;
    public Button startGame;
    public Slider loginSlider;
    public GameObject incorrectPass;
    [Header ("Debug - Do Not Touch")]
    public InputField username;
    public InputField password;
    public string[] results;
    public int previousScore;
    public int previousGold;
    public bool loggingIn;
    public string postURL;
    const string SECRET_KEY = "YOUR_SECRET_KEY";
    const string GET_USER_URL = "http://scores.example/evocore/clientAuth.php?";
    const string UPDATE_USER_DATE = "http://scores.example/evocore/updateplay.php?";

    void Update () {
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

    public void CheckAuthority () {
        StartCoroutine (PostLoginAccount (username.text, password.text));
        loggingIn = true;
        incorrectPass.SetActive (false);
    }

    public void Dateupdate (string name) {
        StartCoroutine (PostDateUpdate (name));
    }

    IEnumerator PostDateUpdate (string name) {
        // Sends only the name. The reply is logged and otherwise ignored.
        string postingURL = UPDATE_USER_DATE + "name=" + WWW.EscapeURL (name);
        WWW hsPost = new WWW (postingURL);
        yield return hsPost;
        Debug.Log ("" + hsPost.text);
    }

    IEnumerator PostLoginAccount (string name, string password) {
        using (MD5 md5Hash = MD5.Create ()) {
            // The query carries the name and an MD5 of name, password and SECRET_KEY, while the
            // password itself goes in the form body.
            string hash = GetMd5Hash (md5Hash, name + password + SECRET_KEY);
            string postURL = GET_USER_URL + "name=" + WWW.EscapeURL (name) + "&hash=" + WWW.EscapeURL (hash);
            WWWForm form = new WWWForm ();
            form.AddField ("password", password);
            WWW hsPost = new WWW (postURL, form);
            yield return hsPost;
            if (hsPost.error != null) {
                Debug.Log ("Error: " + hsPost.error + hsPost.text);
                incorrectPass.SetActive (true);
                incorrectPass.GetComponent<Text> ().text = "Online Service Unavaliable - Please Try Again Later";
                loggingIn = false;
            } else if (hsPost.text.Contains ("Verified")) {
                Dateupdate (name);
                loggingIn = false;
                // Fields are split on "/t": index 1 is the username, 2 the high score and 3 the
                // gold. Index 0 is not read.
                results = hsPost.text.Split (new string[] { "/t" }, System.StringSplitOptions.RemoveEmptyEntries);
                OptionsManager.options.username = results[1];
                // TryParse leaves the value at 0 when the text is not a number.
                int.TryParse (results[2], out previousScore);
                OptionsManager.options.highScore = previousScore;
                int.TryParse (results[3], out previousGold);
                OptionsManager.options.gold = previousGold;
                Debug.Log ("Success! Correct Password");
                Debug.Log (hsPost.text);
                // Needs a LoginScripts component on this same GameObject to refresh the name and
                // gold labels.
                GetComponent<LoginScripts> ().UpdateUsernames ();
                mainMenu.SetActive (true);
                loginPanel.SetActive (false);
                // loggedIn lets ReturnToMenu open the main menu directly when the menu scene loads
                // again.
                OptionsManager.options.loggedIn = true;
                OptionsManager.options.LoadData ();
                EventSystem.current.SetSelectedGameObject (startGame.gameObject);
                EventSystem.current.firstSelectedGameObject = startGame.gameObject;
            } else {
                Debug.Log (hsPost.text);
                loggingIn = false;
                incorrectPass.SetActive (true);
                incorrectPass.GetComponent<Text> ().text = "Incorrect Username or Password";
            }
        }
    }

    public static string GetMd5Hash (MD5 md5Hash, string input) {
        byte[] data = md5Hash.ComputeHash (Encoding.UTF8.GetBytes (input));
        StringBuilder sBuilder = new StringBuilder ();
        // Each byte becomes two lowercase hex digits, so the result is always 32 characters.
        for (int i = 0; i < data.Length; i++) {
            sBuilder.Append (data[i].ToString ("x2"));
        }
        return sBuilder.ToString ();
    }
}
