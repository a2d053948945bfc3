/*
 * Keeps the first StatsManager as a static reference holding shared armour and health values, and
 * destroys any later copy.
 */
using UnityEngine;

public class StatsManager : MonoBehaviour {

    public static StatsManager statsManager;

    public int armour, health;


    void Start()
    {
        if (statsManager == null)
            statsManager = this;
        else
            Destroy(gameObject);
    }


}
