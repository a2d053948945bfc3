/*
 * Switches the player between a live, controllable state and a physics-driven death state, and
 * plays death and damage sounds on the upper body's audio source.
 */
using UnityEngine;
public class PlayerDeath : MonoBehaviour {
	public GameObject playerTop;
	public GameObject playerBottom;
	public GameObject cyborgTop;
	public GameObject rigAss;
	public AudioClip death;
	public AudioClip[] damageSounds;
	public float pitch;
	public void OnDeath(){
		// Slows time to a tenth, which also slows every deltaTime-based motion elsewhere.
		Time.timeScale = 0.1f;
		UIManager.uiManager.touchControls.SetActive (false);
		playerTop.GetComponent<CharacterController> ().enabled = false;
		playerBottom.GetComponent<Rigidbody> ().isKinematic = true;
		playerBottom.GetComponent<CapsuleCollider> ().enabled = false;
		// With the animator disabled below, physics moves rigAss. OnAlive undoes each of these
		// changes in turn.
		rigAss.GetComponent<Rigidbody> ().isKinematic = false;
		cyborgTop.GetComponent<Animator> ().enabled = false;
		cyborgTop.GetComponent<AudioSource> ().volume = OptionsManager.options.soundVolume / 100;
		cyborgTop.GetComponent<AudioSource> ().pitch = pitch;
		cyborgTop.GetComponent<AudioSource> ().PlayOneShot (death);
	}
	public void OnAlive(){
		Time.timeScale = 1;
		cyborgTop.GetComponent<Animator> ().enabled = true;
		UIManager.uiManager.touchControls.SetActive (true);
		playerTop.GetComponent<CharacterController> ().enabled = true;
		playerBottom.GetComponent<Rigidbody> ().isKinematic = false;
		playerBottom.GetComponent<CapsuleCollider> ().enabled = true;
		rigAss.GetComponent<Rigidbody> ().isKinematic = true;
	}
	public void PlayDamage(){
		cyborgTop.GetComponent<AudioSource> ().volume = OptionsManager.options.soundVolume / 100;
		cyborgTop.GetComponent<AudioSource> ().pitch = pitch;
		// Integer Random.Range excludes its upper bound, so any clip index from 0 to Length-1 can
		// be picked.
		cyborgTop.GetComponent<AudioSource> ().PlayOneShot (damageSounds[Random.Range(0, damageSounds.Length)]);
	}
}
