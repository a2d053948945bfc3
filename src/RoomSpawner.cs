using UnityEngine;

public class RoomSpawner : MonoBehaviour
{
    public static RoomSpawner roomSpawner;

    public Transform[] rooms;

    public GameObject startingRoom;


    [Header("Debug, Do Not Edit")]
    //Current Rooms to spawn
    public Transform room1;
    public Transform room2, room3, room4, room5;

    int roomtoSpawn;

    public int roomsSpawned;

    // Use this for initialization
    void Start()
    {

        if (roomSpawner == null)
            roomSpawner = this;
        else
            Destroy(gameObject);

        //Spawn the starting location and the following three
        // Spawn Current Room 1 at given location
        room1 = startingRoom.transform;
        Invoke("Room2Spawn", 0.2f);
        Invoke("Room3Spawn", 0.4f);
        Invoke("Room4Spawn", 0.6f);
        Invoke("Room5Spawn", 0.8f);

    }


    void Room2Spawn()
    {
        room2 = Instantiate(rooms[Random.Range(0, rooms.Length)], room1.GetComponent<BasicRoom>().roomSpawn.transform.position, room1.GetComponent<BasicRoom>().roomSpawn.transform.rotation);
        room1.GetComponent<BasicRoom>().nextRoom = room2.gameObject;
        room1.GetComponent<BasicRoom>().roomNumber = 1;

    }

    void Room3Spawn()
    {
        room3 = Instantiate(rooms[Random.Range(0, rooms.Length)], room2.GetComponent<BasicRoom>().roomSpawn.transform.position, room2.GetComponent<BasicRoom>().roomSpawn.transform.rotation);
        room2.GetComponent<BasicRoom>().nextRoom = room3.gameObject;
        room2.GetComponent<BasicRoom>().roomNumber = 2;

    }

    void Room4Spawn()
    {
        room4 = Instantiate(rooms[Random.Range(0, rooms.Length)], room3.GetComponent<BasicRoom>().roomSpawn.transform.position, room3.GetComponent<BasicRoom>().roomSpawn.transform.rotation);
        room3.GetComponent<BasicRoom>().nextRoom = room4.gameObject;
        room3.GetComponent<BasicRoom>().roomNumber = 3;
    }

    void Room5Spawn()
    {
        room5 = Instantiate(rooms[Random.Range(0, rooms.Length)], room4.GetComponent<BasicRoom>().roomSpawn.transform.position, room4.GetComponent<BasicRoom>().roomSpawn.transform.rotation);
        room4.GetComponent<BasicRoom>().nextRoom = room5.gameObject;
        room4.GetComponent<BasicRoom>().roomNumber = 4;
        roomsSpawned = 4;

    }

    public void SpawnRoom()
    {
        // Remove Current room 1
        Destroy(room1.gameObject);
        // Set the current rooms 
        room1 = room2;
        room2 = room3;
        room3 = room4;
        room4 = room5;

        room1.GetComponent<BasicRoom>().roomNumber = 1;
        room2.GetComponent<BasicRoom>().roomNumber = 2;
        room3.GetComponent<BasicRoom>().roomNumber = 3;
        room4.GetComponent<BasicRoom>().roomNumber = 4;
        // Add new room 4, update. Add to current Room 5
        room5 = Instantiate(rooms[Random.Range(0, rooms.Length)], room4.GetComponent<BasicRoom>().roomSpawn.transform.position, room4.GetComponent<BasicRoom>().roomSpawn.transform.rotation);
        room4.GetComponent<BasicRoom>().nextRoom = room5.gameObject;
        // Update new room count
        roomsSpawned++;
    }
}
