/*
 * Aims and fires an enemy rifle. While the linked EnemyMovement reports the player seen and
 * navigation enabled, each physics step eases the weapon toward the player. When readyToShoot is
 * set, it takes a pooled bullet at rifleEnd, and ShotReset re-arms it in bursts. When the player
 * is not seen, the weapon returns to its resting local rotation.
 */
using System.Collections;
using UnityEngine;

public class EnemyWeapon : MonoBehaviour
{
	public float aimSpeed = 1;

	public GameObject enemyController, rifleEnd;
	EnemyMovement enemyScript;

	Vector3 naturalState = new Vector3(0, 90, 0);

	[Header("Debug - Do Not Touch")]

	public GameObject player;

	public bool readyToShoot;
	/// <summary>
	/// Shots fired so far in the current burst; ShotReset sets it back to 0.
	/// </summary>
	public int numberOfShots;

	public float shotDelay;

	// Use this for initialization
	void Start()
	{

		if (enemyController.GetComponent<EnemyMovement>() != null)
		{
			enemyScript = enemyController.GetComponent<EnemyMovement>();
		}

		player = GameObject.FindWithTag("Player");

	}

	void FixedUpdate()
	{

		if (enemyScript.playerSeen && enemyScript.navEnabled)
		{



			//Calculate the direction between your position and your target's
			Vector3 direction = (player.transform.position - transform.position).normalized;

			//Create a rotation from the direction vector
			Quaternion toRotation = Quaternion.LookRotation(direction, Vector3.up);

			//Rotate your object the same as the toRotation gameObject
			transform.rotation = Quaternion.Slerp(transform.rotation, toRotation, aimSpeed * Time.deltaTime);

			if (readyToShoot)
			{

				// Cleared first so only one shot happens per cooldown, even when the pool is empty
				// and no bullet appears.
				readyToShoot = false;
				GameObject bullet = ObjectPool.pooler.GetPooledObject("EnemyBullet");
				if (bullet != null)
				{
					bullet.transform.position = rifleEnd.transform.position;
					bullet.transform.rotation = rifleEnd.transform.rotation;
					bullet.SetActive(true);
				}
				StartCoroutine("ShotReset");
			}
		}
		else if (!enemyScript.playerSeen)
		{
			// A Slerp factor of 1 returns the target itself, so this snaps straight to (0, 90, 0).
			transform.localRotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(naturalState), 1);

		}
	}

	/// <summary>
	/// The count goes 0, 1, 2, 3 with a short wait after each shot, and at 3 the long wait resets
	/// it; with shotDelay 0.5 that is four shots 0.5 s apart, then a 2.5 s pause.
	/// </summary>
	IEnumerator ShotReset()
	{
		if (numberOfShots < 3)
		{
			numberOfShots += 1;
			yield return new WaitForSeconds(shotDelay);
			readyToShoot = true;

		}
		else
		{
			yield return new WaitForSeconds(shotDelay * 5);
			readyToShoot = true;
			numberOfShots = 0;
		}
	}

}
