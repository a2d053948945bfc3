/*
 * Wall that takes bullet damage, shakes for a tenth of a second per hit, and at zero health
 * enables its secret room and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class DestructableWall : MonoBehaviour {

	public int health;
	public GameObject secretRoom;
	public float shakeAmount;

	[Header("Debug - Don't Edit")]
	public Vector3 startingPos;
	public Vector3 returnPos;
	public bool shaking;


	void Awake (){
		returnPos = transform.position;
	}

	void Update (){
		if (shaking) {
			// Jitter is always taken from the fixed rest position, so the wall cannot drift.
			startingPos = returnPos + Random.insideUnitSphere * shakeAmount;
			transform.position = startingPos;
		} else {
			transform.position = returnPos;
		}
		
	}
		
	public void OnBulletHit(int damage) {
		health -= damage;
		shaking = true;
		StartCoroutine ("StopShake");
		if (health <= 0) {
			secretRoom.SetActive (true);
			Destroy (gameObject);
		}
	}

	IEnumerator StopShake() {
		yield return new WaitForSeconds (0.1f);
		shaking = false;
	}
}
