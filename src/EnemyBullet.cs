/*
 * Drives a pooled enemy projectile. Each activation starts a lifetime timer, and every physics
 * step forces its velocity along its local right axis. Trigger contacts on the environment, player
 * or crate layers apply damage, play a one-shot sound at the impact point and deactivate the
 * bullet so the pool can reuse it.
 */
using UnityEngine;
using System.Collections;

public class EnemyBullet : MonoBehaviour
{

    [Header("SFX")]
    public AudioClip bodyHit;
    public AudioClip floorHit;


    [Header("Variables")]
    public float lifeTime;

    Rigidbody rb;

    public float force;
    public int damage;

    AudioSource audioSource;

    // Use this for initialization
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        audioSource = GetComponent<AudioSource>();
    }


    /// <summary>
    /// Runs on every SetActive(true), so a reused bullet gets a fresh lifeTime countdown each time
    /// it is fired.
    /// </summary>
    void OnEnable()
    {
        StartCoroutine("NoHit");
    }

    /// <summary>
    /// Spawns a temporary 3D audio object at the bullet's position, with pitch between 0.9 and 1.1,
    /// and destroys it after the clip length so the sound outlives the deactivated bullet.
    /// </summary>
    GameObject PlayClipAtPoint(AudioClip clip)
    {
        GameObject soundGameObject;
        soundGameObject = new GameObject();
        soundGameObject.transform.position = transform.position;
        soundGameObject.AddComponent<AudioSource>();
        soundGameObject.GetComponent<AudioSource>().pitch = Random.Range(0.9f, 1.1f);
        soundGameObject.GetComponent<AudioSource>().spatialBlend = 1f;
        // soundVolume is divided by 100, so a setting of 80 plays at volume 0.8.
        soundGameObject.GetComponent<AudioSource>().PlayOneShot(clip, OptionsManager.options.soundVolume / 100);
        Destroy(soundGameObject, clip.length);
        return soundGameObject;

    }


    void OnTriggerEnter(Collider other)
    {
        //Enviro
        if (other.gameObject.layer == 9 || other.gameObject.layer == 4 )
        {
            if (other.GetComponent<DestructableWall>() != null)
                other.GetComponent<DestructableWall>().OnBulletHit(damage);

            PlayClipAtPoint(floorHit);
            gameObject.SetActive(false);
        }

        //Player
        if (other.gameObject.layer == 11 )
        {
            // Without a scoreboard the player hit is ignored and the bullet keeps flying.
            if (ScoreTracker.scoreBoard != null)
            {
                PlayClipAtPoint(bodyHit);    
                ScoreTracker.scoreBoard.TakeDamage(damage);
                gameObject.SetActive(false);
            }

        }

        //Crates
        if (other.gameObject.layer == 13)
        {
            if (other.GetComponent<CrateExploder>() != null)
                other.GetComponent<CrateExploder>().OnBulletHit(damage);

            PlayClipAtPoint(bodyHit);
            gameObject.SetActive(false);
        }
    }


    void FixedUpdate()
    {
        // Velocity is overwritten every step rather than set once, so gravity and impacts never
        // bend the path; Start must have cached rb before the first step.
        rb.velocity = force * transform.right;
    }

    IEnumerator NoHit()
    {
        yield return new WaitForSeconds(lifeTime);
        gameObject.SetActive(false);
    }
}
