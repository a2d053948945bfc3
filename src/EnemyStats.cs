using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Holds difficulty-scaled health and plays grunts. A killing hit triggers death, room count,
/// score, nav and collider shutdown, and destroys the object after 10 s.
/// </summary>
public class EnemyStats : MonoBehaviour
{
    //set enemy health
    public int enemyHealth;
    //set score rewards
    public int deathScore;
    //set in inspector, health
    public GameObject sliderController;
    //set in inspector, get all enemy grunt sounds
    public AudioClip[] grunts;
    //find in inspector
    [Header("Debug Info, Do Not Adjust")]
    public GameObject room;
    /// <summary>
    /// Starts at 0 until HealthCalculation runs. Hits only subtract while it is above 0, and 0 or
    /// less means dead.
    /// </summary>
    public int resultantHealth;
    //used to pick a grunt sound per bullet
    int clipToPlay = 2;

    void Start()
    {
        // Until this runs, resultantHealth is 0, so BulletHit ignores every hit.
        Invoke("HealthCalculation", 0.1f);
    }

    void HealthCalculation()
    {
        // Example: difficulty 2, enemyHealth 50, roomsSpawned 3 gives 2·50+3 = 103.
        resultantHealth = OptionsManager.options.difficulty * enemyHealth + RoomSpawner.roomSpawner.roomsSpawned;
    }

    //used when bullets are hit
    public void BulletHit(int damageAmount)
    {
        //random chance to play a grunt on bullethit
        clipToPlay = Random.Range(0, 6);

        //sucessfull rng factor
        if (clipToPlay == 2)
        {
            //clip at point plays 3d sound A || Probably super poorly optimised
            PlayClipAtPoint(grunts[Random.Range(0, grunts.Length)]);
        }

        //if isnt dead
        if (resultantHealth > 0)
        {
            //reduce by x amount
            resultantHealth -= damageAmount;

            //if less or 0 then die
            if (resultantHealth == 0 || resultantHealth < 0)
            {
                //play a 3d sound at point on death
                PlayClipAtPoint(grunts[Random.Range(0, grunts.Length)]);
                //they are dead! death function
                GetComponent<EnemyDeath>().OnDeath();
                //inform room they has been killed x amount of times
                room.GetComponent<BasicRoom>().OnEnemyDeath(1);
                //increase score note - Scores are adjusted based on difficulty for higher risk high reward
                ScoreTracker.scoreBoard.ScoreboardUpdate(deathScore * OptionsManager.options.difficulty);
                //remove enemy's ability to navigate
                GetComponent<EnemyMovement>().navEnabled = false;
                //remove their navmesh component
                GetComponent<NavMeshAgent>().enabled = false;
                //disable their health slider
                sliderController.SetActive(false);
                //remove collider
                GetComponent<CapsuleCollider>().enabled = false;
                //Destroy in 10 seconds
                Destroy(gameObject, 10f);
            }
            //adjust the health slider for progress bar
            sliderController.GetComponent<EnemyHealthBar>().AdjustHealth(resultantHealth);
        }
    }

    //3d sound clip at point
    GameObject PlayClipAtPoint(AudioClip clip)
    {
        GameObject tempGO = new GameObject();
        tempGO.transform.position = transform.position;
        tempGO.AddComponent<AudioSource>();
        tempGO.GetComponent<AudioSource>().pitch = Random.Range(0.9f, 1.1f);
        //set source to 3d
        tempGO.GetComponent<AudioSource>().spatialBlend = 1;
        tempGO.GetComponent<AudioSource>().PlayOneShot(clip, OptionsManager.options.soundVolume / 100f);
        Destroy(tempGO, clip.length);
        return tempGO;
    }

}
