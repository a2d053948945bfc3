using UnityEngine;

//set in the head of enemies that require a stat script to calculate damage caused from headshots
public class HeadshotCalculator : MonoBehaviour
{
    public GameObject enemyController;

    //if a bullet hit the head, pass the damage on to the enemy stats
    public void BulletHit(int damage)
    {
        // Damage passes unchanged to the body's EnemyStats, with no headshot multiplier.
        enemyController.GetComponent<EnemyStats>().BulletHit(damage);
    }
}
