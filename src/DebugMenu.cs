/*
 * Fills debug labels every frame with uptime, rooms spawned, average frame rate and enemies
 * killed.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugMenu : MonoBehaviour {
    public int avgFrameRate;
    public Text display_Text;
    public Text roomSpawner_Text;
    public Text timerText;
    public Text enemyText;
    float startTime;
    string minute;
    string second;

    public void Update () {
        float t = Time.realtimeSinceStartup;
        // For example, 125.7 seconds gives "02" and "05". Minutes do not wrap, so 3700 seconds
        // shows 61:40.
        minute = Mathf.Floor (t / 60).ToString ("00");
        second = Mathf.Floor (t % 60).ToString ("00");

        if (RoomSpawner.roomSpawner != null) {
            roomSpawner_Text.text = "Rooms Spawned - " + RoomSpawner.roomSpawner.roomsSpawned.ToString ();
        }

        timerText.text = "Time - " + minute + ":" + second;

        // Divides frames by elapsed game time, which gives an average over the whole run rather
        // than the current frame rate.
        avgFrameRate = (int)(Time.frameCount / Time.time);
        display_Text.text = "FPS - " + avgFrameRate.ToString ();
        enemyText.text = "Enemies Killed " + ScoreTracker.scoreBoard.enemiesKilled;

    }
}
