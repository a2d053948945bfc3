/*
 * Keeps one music player alive across scenes. It loops menu music and, once the game starts,
 * chains random game tracks by waiting for each one to finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class MusicManager : MonoBehaviour {
	public AudioClip menuMusic;
	public AudioClip[] gameMusic;
	private AudioSource audioSource;
	public static MusicManager musicManager;
	void Start () {
		if (musicManager == null){
			musicManager = this;
			DontDestroyOnLoad (gameObject);
			audioSource = GetComponent<AudioSource> ();
		}
       else{
			Destroy(gameObject);
		}
	}
	public void MenuMusic(){
		audioSource.loop = true;
		// Music volume is the option over 200, half the scale that sound effects use.
		audioSource.volume = OptionsManager.options.musicVolume / 200;
		audioSource.clip = menuMusic;
		audioSource.Play ();
	}
	public void OnGameStart(){
		if (audioSource.isPlaying) {
			// Dropping the loop lets the menu track end, after which WaitForMusic starts the first
			// game song. If nothing is playing, nothing starts.
			audioSource.loop = false;
			StartCoroutine(WaitForMusic());
		}
	}
	public void NewSong(){
		audioSource.clip = gameMusic[Random.Range(0,gameMusic.Length)];
		audioSource.Play ();
		StartCoroutine(WaitForMusic());
	}
	public void AdjustVolume(){
		audioSource.volume = OptionsManager.options.musicVolume / 200;
	}
	public IEnumerator WaitForMusic() {
		yield return new WaitUntil(() => !audioSource.isPlaying);
		NewSong ();
	}
}
