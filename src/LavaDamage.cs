/*
 * While a layer-11 object stays in contact, this sends damage to the shared score tracker at most
 * once per 0.1 seconds, gated by the damaged flag.
 */
using System.Collections;
using UnityEngine;

public class LavaDamage : MonoBehaviour {

    public int damage;
    public bool damaged;

    public void OnCollisionStay(Collision collision)
    {
        if (collision.gameObject.layer == 11 && !damaged)
        {
            damaged = true;
            StartCoroutine(ApplyDamage(damage));
        }
    }

    IEnumerator ApplyDamage (int damage)
    {
        ScoreTracker.scoreBoard.TakeDamage(damage);
        yield return new WaitForSeconds(0.1f);
        damaged = false;
    }
}
