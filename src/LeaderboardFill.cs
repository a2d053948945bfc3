/*
 * Downloads the leaderboard for the logged-in user and lays it out as a column of cards. OnStart
 * schedules GetScores, which sets loggingIn for the Update spinner and starts OnlineScores.
 * OnlineScores splits the reply into parallel username and score arrays and calls AddScores to
 * spawn the cards. OnClose destroys the cards and resets the row counter, so it must run before
 * the list is filled again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class LeaderboardFill : MonoBehaviour {
    public Transform leaderboardItem;
    public RectTransform contentPage;
    public Slider loginSlider;
    public string[] results;
    public string[] username;
    public string[] score;
    public int numberSpawned;
    public bool loggingIn;
    public const string QUERY_SCORE = "http://scores.example/evocore/leaderboard.php?";

    public void OnStart () {
        contentPage.sizeDelta = new Vector2 (0, 60 * username.Length);
        Invoke ("GetScores", 0.1f);
    }

    public void GetScores () {
        loggingIn = true;
        StartCoroutine (OnlineScores (OptionsManager.options.username));
    }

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

    public void AddScores () {
        // Each card is 105 units tall and placed at -105 times its row, so row 2 sits at -210 and
        // the content height covers every row.
        contentPage.sizeDelta = new Vector2 (0, 105 * username.Length);
        // numberSpawned is the row index into username and score, and it must start at zero, which
        // OnClose restores.
        foreach (string s in username) {
            Transform card = Instantiate (leaderboardItem, contentPage.transform);
            card.GetComponent<RectTransform> ().localPosition = new Vector3 (0, -105 * numberSpawned, 0);
            card.GetComponent<LeaderBar> ().number.text = "" + (numberSpawned + 1);
            card.GetComponent<LeaderBar> ().username.text = "" + username[numberSpawned];
            card.GetComponent<LeaderBar> ().highScore.text = "" + score[numberSpawned];
            numberSpawned++;
            if (numberSpawned == username.Length) {
                loggingIn = false;
            }
        }
        loggingIn = false;
    }

    public IEnumerator OnlineScores (string name) {
        string postURL = QUERY_SCORE + "name=" + WWW.EscapeURL (name);
        WWW hsPost = new WWW (postURL);
        yield return hsPost;
        Debug.Log (hsPost.text);
        // Entries alternate name then score, split on the two-character sequence "/t". Six entries
        // fill three rows: even indexes go into username and odd ones into score, each at index i
        // / 2.
        results = hsPost.text.Split (new string[] { "/t" }, System.StringSplitOptions.RemoveEmptyEntries);
        username = new string[Mathf.FloorToInt (results.Length / 2)];
        score = new string[username.Length];
        for (int i = 0; i < results.Length; i++) {
            if (i % 2 == 0) {
                username[Mathf.FloorToInt (i / 2)] = results[i];
            } else {
                score[Mathf.FloorToInt (i / 2)] = results[i];
            }
        }
        AddScores ();
    }

    public void OnClose () {
        numberSpawned = 0;
        // Removes every object tagged Respawn in the scene, not only this list's cards.
        GameObject[] destroyObjects = GameObject.FindGameObjectsWithTag ("Respawn");
        foreach (GameObject go in destroyObjects) {
            Destroy (go.gameObject);
        }
    }
}
