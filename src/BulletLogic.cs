/*
 * Moves a pooled bullet forward each physics step and, on collision, picks a response by the hit
 * object's layer. That response is a bullet-hole or blood decal from the pool, damage to whichever
 * handler component is present, a positioned sound and a hit marker. The bullet then returns
 * itself to the pool by deactivating. A lifetime coroutine, started on each enable, deactivates
 * bullets that hit nothing. Sounds play through short-lived objects, so they outlive the
 * deactivated bullet.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class BulletLogic : MonoBehaviour {
	[Header("SFX")]
	public AudioClip bodyHit;
	public AudioClip floorHit;
	[Header("Variables")]
	public float lifeTime;
	public GameObject trail;
	private AudioSource audioSource;
	Rigidbody rb;
	private Vector3 hit;
	private Vector3 newpos;
	private Vector3 oldpos;
	private Vector3 velocity;
	public float force;
	public int damage;
	void Start () {
		rb = GetComponent<Rigidbody> ();
		audioSource = GetComponent<AudioSource> ();
	}
	/// <summary>
	/// Deactivating a GameObject stops its coroutines, so each reuse from the pool starts a fresh
	/// lifetime timer. Clearing the trail keeps it from streaking from the previous position.
	/// </summary>
	void OnEnable () {
		StartCoroutine ("NoHit");
		trail.GetComponent<TrailRenderer> ().Clear ();
	}
	void OnCollisionEnter(Collision other){
		if (other.gameObject.layer == 9 || other.gameObject.layer == 4) {
			if (other.gameObject.GetComponent<DestructableWall>() != null) {
				other.gameObject.GetComponent<DestructableWall>().OnBulletHit(damage);
			}
			GameObject bullet = ObjectPool.pooler.GetPooledObject ("BulletHole");
			// The loop leaves hit at the last contact point, and the next loop gives the decal the
			// last contact's normal as its facing.
			foreach (ContactPoint contact in other.contacts) {
				hit = contact.point;
			}
			bullet.transform.position = hit;
			PlayClipAtPoint (floorHit);
			foreach (ContactPoint contact in other) {
				bullet.transform.rotation = Quaternion.LookRotation (contact.normal);
			}
			bullet.SetActive (true);
			trail.GetComponent<TrailRenderer> ().Clear ();
			gameObject.SetActive (false);
		}
		if (other.gameObject.layer == 13) {
			if (other.gameObject.GetComponent<CrateExploder>() != null) {
				other.gameObject.GetComponent<CrateExploder>().OnBulletHit(damage);
			}
			PlayClipAtPoint (floorHit);
			trail.GetComponent<TrailRenderer> ().Clear ();
			gameObject.SetActive (false);
		}
		if (other.gameObject.layer == 10) {
			if (other.gameObject.GetComponent<EnemyStats> () != null) {
				GameObject bullet = ObjectPool.pooler.GetPooledObject ("BloodHole");
				foreach (ContactPoint contact in other.contacts){
					hit = contact.point;
					bullet.transform.rotation = Quaternion.LookRotation (contact.normal);
				}
				PlayClipAtPoint (bodyHit);
				bullet.transform.position = hit;
				bullet.SetActive (true);
				other.gameObject.GetComponent<EnemyStats>().BulletHit (damage);
				other.gameObject.GetComponent<EnemyMovement> ().animatorComponent.GetComponent<EnemyAnim>().HurtAnim();
				trail.GetComponent<TrailRenderer> ().Clear ();
				gameObject.SetActive (false);
				GameObject hitMarker = ObjectPool.pooler.GetPooledObject ("HitMarker");
				hitMarker.transform.position = transform.position;
				hitMarker.SetActive (true);
				hitMarker.GetComponent<HitMarker> ().OnEntry (damage);
			}
		}
		if (other.gameObject.layer == 14) {
			if (other.gameObject.GetComponent<HeadshotCalculator> () != null) {
				GameObject bullet = ObjectPool.pooler.GetPooledObject ("BloodHole");
				foreach (ContactPoint contact in other.contacts){
					hit = contact.point;
					bullet.transform.rotation = Quaternion.LookRotation (contact.normal);
				}
				PlayClipAtPoint (bodyHit);
				bullet.transform.position = hit;
				bullet.SetActive (true);
				// Damage is doubled both here and on the hit marker, so a damage of 25 registers
				// as 50.
				other.gameObject.GetComponent<HeadshotCalculator>().BulletHit (damage * 2);
				trail.GetComponent<TrailRenderer> ().Clear ();
				gameObject.SetActive (false);
				GameObject hitMarker = ObjectPool.pooler.GetPooledObject ("HitMarker");
				hitMarker.transform.position = transform.position;
				hitMarker.SetActive (true);
				hitMarker.GetComponent<HitMarker> ().OnEntry (damage * 2);
			}
		}
	}
	void FixedUpdate () {
		// force is a distance per physics step, not per second: 0.5 at 50 steps a second moves the
		// bullet 25 units a second.
		rb.MovePosition (transform.position + transform.right * force);
	}
	IEnumerator NoHit () {
		yield return new WaitForSeconds (lifeTime);
		trail.GetComponent<TrailRenderer> ().Clear ();
		gameObject.SetActive (false);
	}
	/// <summary>
	/// Creates a temporary object at the bullet that plays the clip fully 3D, with pitch varied
	/// between 0.9 and 1.1 and volume set to the sound option over 100. The object is destroyed
	/// after the clip's length.
	/// </summary>
	GameObject PlayClipAtPoint(AudioClip clip)
	{
		GameObject tempGO = new GameObject(); // create the temp object
		tempGO.transform.position = transform.position; 
		tempGO.AddComponent<AudioSource>();
		tempGO.GetComponent<AudioSource>().pitch = Random.Range (0.9f, 1.1f);
		tempGO.GetComponent<AudioSource>().spatialBlend = 1f;
		tempGO.GetComponent<AudioSource>().PlayOneShot(clip, OptionsManager.options.soundVolume / 100);
		Destroy(tempGO, clip.length);// delete the object
		return tempGO;
	}
}
