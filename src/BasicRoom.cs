using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class BasicRoom : MonoBehaviour {
    [Header("Customisable Options")]
    public Transform[] enemys;
    public List<GameObject> enemySpawns;
    public List<Transform> navPoints;
    public GameObject door;
    public GameObject roomSpawn;

    [Header("Debug, Do Not Edit")]
    public int enemyToSpawn;
    public int roomNumber;
    public int enemiesSpawned;
    public GameObject navMesh;
    public NavMeshSurface surfaces;
    public GameObject nextRoom;

    void Start () {
        Invoke("SpawnEnemies", 0.1f);
    }

    void SpawnEnemies ()
    {
        navMesh = GameObject.FindWithTag("NavMeshSurface");
        surfaces = navMesh.GetComponent<NavMeshSurface>();
        surfaces.RemoveData();
        surfaces.BuildNavMesh();

        foreach (GameObject spawn in enemySpawns)
        {
            if (RoomSpawner.roomSpawner.roomsSpawned < 10)
            {
                enemyToSpawn = 0;
            }

            if (RoomSpawner.roomSpawner.roomsSpawned > 9)
            {
                enemyToSpawn = Random.Range(0, enemys.Length);
            }
            Transform enemy = Instantiate(enemys[enemyToSpawn], spawn.transform.position, spawn.transform.rotation);
            enemiesSpawned++;
            enemy.GetComponent<EnemyStats>().room = gameObject;
            enemy.GetComponent<EnemyMovement>().navPoints = navPoints.ToArray();
        }
    }

    public void OnEnemyDeath(int number)
    {
        enemiesSpawned -= number;

        if (enemiesSpawned == 0)
        {
            nextRoom.GetComponent<BasicRoom>().door.GetComponent<Animator>().SetTrigger("Open");
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player" && roomNumber == 3)
        {
            RoomSpawner.roomSpawner.SpawnRoom();
            RoomSpawner.roomSpawner.room1.GetComponent<BasicRoom>().door.GetComponent<Animator>().SetTrigger("Close");
        }

    }
}
