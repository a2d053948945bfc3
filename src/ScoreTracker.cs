using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class ScoreTracker : MonoBehaviour {
    public static ScoreTracker scoreBoard;

    public Text scoreBoardText;
    public Slider healthSlider;
    public Slider armourSlider;
    public GameObject gameOverCanvas;
    public Text gameOverScore;
    public Text gameOverCredits;

    [Header("Player Values")]
    public int health;
    public int armour;

    [Header("Debug, Do Not Edit")]
    public int currentScore;
    public bool dead;
    public int enemiesKilled;
    public GameObject player;

    void Start ()
    {
        if (scoreBoard == null)
        {
            scoreBoard = this;
        }
        else {
            Destroy(gameObject);
        }
        Invoke("StartScore", 0.1f);
    }

    void StartScore()
    {
        OptionsManager.options.score = 0;
        scoreBoardText.text = string.Empty + OptionsManager.options.score;
        health = health / OptionsManager.options.difficulty;
        if(OptionsManager.options.difficulty == 1)
        {
            armour = 100;
        }
        healthSlider.maxValue = health;
        UpdateStats();
        player = GameObject.FindWithTag("Player");
    }

    public void ScoreboardUpdate (int score) {
        currentScore = OptionsManager.options.score;
        OptionsManager.options.score += score;
        StartCoroutine("AddScore");
    }

    public void TakeDamage (int damageAmount) {
        int PlayerSpeak = Random.Range(0, 7);
        if (PlayerSpeak == 2) {
            player.GetComponent<PlayerDeath>().PlayDamage();
        }
        if (armour > damageAmount) {
            armour -= damageAmount;
        }
        else {
            health -= (damageAmount - armour);
            armour = 0;
            if (health == 0 || health < 0) {
                if (!dead)
                {
                    GetComponent<ScoreUpdater>().SendData();
                    dead = true;
                    gameOverCanvas.SetActive(true);
                    gameOverScore.text = string.Empty + OptionsManager.options.score;
                    gameOverCredits.text = string.Empty + (OptionsManager.options.score / 100);
                    player.GetComponent<PlayerDeath>().OnDeath();
                }
            }
        }
        UpdateStats ();
    }

    public void ShowRewardedAd()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
            gameOverCanvas.SetActive(false);
        }
    }

    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                LoadingScreenManager.LoadScene(0);
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                LoadingScreenManager.LoadScene(0);
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                LoadingScreenManager.LoadScene(0);
                break;
        }
    }

    public void UpdateStats () {
        healthSlider.value = health;
        armourSlider.value = armour;
    }

    public void AddHealth (int amountToAdd) {
        if (health < healthSlider.maxValue - amountToAdd) {
            health += amountToAdd;
            UpdateStats ();
        }
        else {
            health = Mathf.RoundToInt (healthSlider.maxValue);
            UpdateStats ();
        }
    }

    public void AddArmour (int amountToAdd) {
        if (armour < armourSlider.maxValue - amountToAdd) {
            armour += amountToAdd;
            UpdateStats ();
        }
        else {
            armour = Mathf.RoundToInt (armourSlider.maxValue);
            UpdateStats ();
        }
    }

    IEnumerator AddScore() {
        for (int i = currentScore; i < OptionsManager.options.score + 1; i++) {
            yield return new WaitForSeconds (0.001f);
            scoreBoardText.text = string.Empty + i;
        }
    }

    IEnumerator ShowAdDelayed ()
    {
        yield return new WaitForSeconds(1.5f);
        ShowRewardedAd();
    }
    
    public void ReturnToMenu ()
    {
        Time.timeScale = 1f;
        LoadingScreenManager.LoadScene(0);
    }
   
}
