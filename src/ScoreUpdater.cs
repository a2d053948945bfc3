/*
 * Syncs the player's score and gold with a web service. SendData reads the current values from
 * OptionsManager and asks the server for the stored score. Separately, it adds score/100 to the
 * gold and uploads the total. Score and gold uploads send the name, the value and a hash built
 * from both plus SECRET_KEY. The score upload happens only after the fetched score proves lower
 * than the new one.
 */
using System;
using System.Collections;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.Networking;

public class ScoreUpdater : MonoBehaviour
{
    public int highscore, previousScore;
    public int gold;
    public string username, goldToUpload;

    /// <summary>
    /// Appended to the hashed string for both uploads, but never sent itself.
    /// </summary>
    const string SECRET_KEY = "YOUR_SECRET_KEY";

    const string GET_SCORE = "http://game.example/evocore/checkscore.php?";
    const string POST_SCORE = "http://game.example/evocore/updateScore.php?";
    const string POST_GOLD = "http://game.example/evocore/goldUpdate.php?";

    public void SendData()
    {
        username = OptionsManager.options.username;
        highscore = OptionsManager.options.score;
        gold = OptionsManager.options.gold;

        StartCoroutine(PostRetrieveScore(username));

        // Integer division turns score into gold: 1250 points add 12 gold, and 99 add none; the
        // local total changes at once, before the upload finishes.
        goldToUpload = (gold + (highscore / 100)).ToString();
        OptionsManager.options.gold = gold + (highscore / 100);


        StartCoroutine(PostUpdateGold(username, goldToUpload));
    }

    public void UpdateGoldOnly()
    {
        username = OptionsManager.options.username;
        gold = OptionsManager.options.gold;

        // Uses whatever the highscore field holds from the last SendData or the inspector, so with
        // 0 it adds nothing.
        goldToUpload = (gold + (highscore / 100)).ToString();
        OptionsManager.options.gold = gold + (highscore / 100);


        StartCoroutine(PostUpdateGold(username, goldToUpload));
    }

    public void UpdateScore(string name, int scoreToUpload)
    {
        StartCoroutine(PostUpdateScore(username, highscore.ToString()));
    }

    IEnumerator PostUpdateScore(string name, string scoreToPost)
    {
        // Each query value is URL-escaped; the hash covers name, then score, then key, joined with
        // no separator.
        string postURL = POST_SCORE + "name=" + WWW.EscapeURL(name) + "&highscore=" + WWW.EscapeURL(scoreToPost) + "&hash=" + WWW.EscapeURL(LoginAuthenitcation.GetMd5Hash(MD5.Create(), name + scoreToPost + SECRET_KEY));

        // Post Variable
        WWW hsPost = new WWW(postURL);
        yield return hsPost;
        Debug.Log(hsPost + "Score Posted");

    }

    IEnumerator PostUpdateGold(string name, string goldToPost)
    {
        string postURL = POST_GOLD + "name=" + WWW.EscapeURL(name) + "&gold=" + WWW.EscapeURL(goldToPost) + "&hash=" + WWW.EscapeURL(LoginAuthenitcation.GetMd5Hash(MD5.Create(), name + goldToPost + SECRET_KEY));

        // Post Variable
        WWW hsPost = new WWW(postURL);
        yield return hsPost;
        Debug.Log(hsPost + "Gold Posted");

    }

    IEnumerator PostRetrieveScore(string name)
    {
        // The lookup sends only the name, with no hash.
        string postURL = GET_SCORE + "name=" + WWW.EscapeURL(name);

        WWW hsPost = new WWW(postURL);
        yield return hsPost;

        // known is false on a network error or a non-integer reply, and then no update is tried; a
        // failed TryParse leaves previousScore at 0.
        bool known = hsPost.error == null && Int32.TryParse(hsPost.text, out previousScore);
        Debug.Log(string.Empty + previousScore);
        // Check if the new high score is greater than the previous score and update if necessary
        if (known && previousScore < highscore)
        {
            UpdateScore(username, highscore);
        }
    }
}
