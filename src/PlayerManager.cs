/*
 * The first instance registers itself and, if a music manager exists, switches it toward game
 * music.
 */
using UnityEngine;
public class PlayerManager : MonoBehaviour {
	public static PlayerManager playerManager;
	public GameObject weapon;
	void Start () {
		if (playerManager == null) {
			playerManager = this;
			if (MusicManager.musicManager != null) {
				MusicManager.musicManager.OnGameStart ();
			}
		}	
	}
}
