using UnityEngine;

public class EnemyDeath : MonoBehaviour
{
    //set in inspector
    public GameObject animRoot;
    public GameObject hipsRigigbody;
    public GameObject[] drops;
    public GameObject headObject;
    //Adjust me for Random chance, higher the number the lower the chance!
    public int randomFactor;
    //update all in the inspector an enemy can drops, make it lucky!
    public int[] dropnumbers;
    //used in inspector - debug to show live data
    [Header("Debug - Do Not Edit")]
    public int resultantRandom;

    void Start()
    {
        Invoke("RandomGen", 0.05f);
    }

    void RandomGen()
    {
        resultantRandom = randomFactor * OptionsManager.options.difficulty;
    }

    //Used to signify an enemy has died
    public void OnDeath()
    {
        ScoreTracker.scoreBoard.enemiesKilled++;

        //picks a random number on death
        int randomNumber = Random.Range(0, resultantRandom);

        //move force does not work unless this rigid body is activated
        animRoot.GetComponent<Animator>().enabled = false;
        hipsRigigbody.GetComponent<Rigidbody>().isKinematic = false;
        headObject.SetActive(false);

        //iterates through the numbers you defined a pickup should drop from
        for (int i = 0; i < dropnumbers.Length; i++)
        {
            //if it matches then spawn a random drop
            if (dropnumbers[i] == randomNumber)
            {
                //picks a random pickup and instantitates it
                Instantiate(drops[Random.Range(0, drops.Length)], transform.position, transform.rotation);
            }
        }
    }
}
