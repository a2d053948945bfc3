/*
 * Marker references that RandomRoomGen reads from each placed room piece.
 */
using UnityEngine;

public class RoomPiece : MonoBehaviour {

    public GameObject spawnPos;
    public GameObject enemySpawn;
    public Transform[] navMarker;
    public GameObject door;
    public GameObject endPos;
	
}
