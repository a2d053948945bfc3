using UnityEngine;

public class RandomRoomGen : MonoBehaviour {

    public Transform[] startPiece;
    public Transform[] straightPiece;
    public Transform[] endPiece;

    [Header("Editable Variables")]
    public int piecesToSpawn;

    [Header("Do Not Edit - Debug Info")]
    public GameObject nextSpawn;
    public int piecesSpawned;
    public GameObject startPos;

    BasicRoom roomScript;

    void Start () {

        roomScript = GetComponent<BasicRoom>();
        GameObject firstPiece = Instantiate(startPiece[Random.Range(0, startPiece.Length)].gameObject, startPos.transform.position, startPos.transform.rotation);
        nextSpawn = firstPiece.GetComponent<RoomPiece>().spawnPos;
        roomScript.door = firstPiece.GetComponent<RoomPiece>().door;

        Invoke("EndPiece", 0.1f);

        piecesSpawned = 1;
        while (piecesSpawned < piecesToSpawn)
        {
            GameObject roomPiece = Instantiate(straightPiece[Random.Range(0, straightPiece.Length)].gameObject, nextSpawn.transform.position, nextSpawn.transform.rotation);
            nextSpawn = roomPiece.GetComponent<RoomPiece>().spawnPos;
            if (roomPiece.GetComponent<RoomPiece>().enemySpawn != null)
            {
                roomScript.enemySpawns.Add(roomPiece.GetComponent<RoomPiece>().enemySpawn);
            }
            if (roomPiece.GetComponent<RoomPiece>().navMarker != null)
            {
                for (int m = 0; m < roomPiece.GetComponent<RoomPiece>().navMarker.Length; m++)
                {
                    roomScript.navPoints.Add(roomPiece.GetComponent<RoomPiece>().navMarker[m]);
                }
            }
            piecesSpawned++;

        }

    }

    void EndPiece ()
    {
        GameObject finalPiece = Instantiate(endPiece[Random.Range(0, endPiece.Length)].gameObject, nextSpawn.transform.position, nextSpawn.transform.rotation);
        roomScript.roomSpawn = finalPiece.GetComponent<RoomPiece>().endPos;
    }
    
}
