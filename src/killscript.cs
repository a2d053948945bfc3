/*
 * Sends 1000 damage to the score tracker when a layer-11 collider enters.
 */
using UnityEngine;

public class killscript : MonoBehaviour {

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 11)
        {
            ScoreTracker.scoreBoard.TakeDamage(1000);
        }
    }
}
