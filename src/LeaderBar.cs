/*
 * Holds the rank, name and score labels that LeaderboardFill writes into each spawned card.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderBar : MonoBehaviour {
    public Text number;
    public Text username;
    public Text highScore;
}
