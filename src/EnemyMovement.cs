using UnityEngine;
using UnityEngine.AI;

public class EnemyMovement : MonoBehaviour
{
    //set in inspector, does not find in start functions due to preloaded prefabs causing errors. 
    public GameObject animatorComponent;
    public GameObject headObj;
    //set in inspector - debug to show live data
    [Header("Debug - Do Not Edit")]
    public Vector3 lookAtRotation;
    //set in inspector, if it is empty it will automatically find the player off start
    public GameObject playerCharacter;
    //set per navigation point of room - if it is empty enemies will be passive!
    public Transform[] navPoints;
    //used to signify if player has been seen therefore it should look towards them and shoot
    public bool playerSeen;
    //The used Nav Point, always defaulted to 0 at start
    private int destPoint;
    //private navmesh agent
    private NavMeshAgent agent;
    //true if navigation calculations have begun, false on room wake up or enemy death (static reference within stats)
    public bool navEnabled;
    //used to compare height change property, offmesh link is jump.
    private float heightChange;
    public float calculatedHeight;

    void Start()
    {
        //find player and send them to the enemy 
        playerCharacter = GameObject.FindWithTag("Player");
        //to fix errors on first load invoke the function
        Invoke("BeginNav", 0.2f);
    }

    void BeginNav()
    {
        agent = GetComponent<NavMeshAgent>();
        //stops console errors
        agent.autoBraking = false;

        //modify the avoidance quality of enemies by priority. default is 50, choose out of 99
        agent.avoidancePriority = Random.Range(1, 100);
        // Set the agent to go to the currently selected destination.
        GotoNextPoint();
        //allow the calculation of height and positioning logic
        navEnabled = true;
    }

    //effectively a point a new 'route' needs to go to
    void GotoNextPoint()
    {
        // Returns if no points have been set up
        if (navPoints.Length == 0)
            return;

        // Set the agent to go towards the currently selected destination
        agent.destination = navPoints[destPoint].position;

        // Choose the next point in the array as the destination, cycling to the start if necessary.
        destPoint = (destPoint + 1) % navPoints.Length;
    }

    //Update every frame to see if the player is seen, can be changed
    void Update()
    {
        //if ray cast flat
        RaycastHit cast;
        cast = new RaycastHit();

        //get direction to position taking head location as its source, draw line to show its direction
        Vector3 direction = playerCharacter.transform.position - headObj.transform.position;
        Debug.DrawRay(headObj.transform.position, direction);
        //layers the ray is allowed to hit
        int layermask = LayerMask.GetMask("Player", "Terrain", "Water", "Environment");

        //if raycast from eyes to direction by a distance that is hit by something within our mask list
        if (Physics.Raycast(headObj.transform.position, direction, out cast, 100f, layermask))
        {
            //visual = hit tag Player
            if (cast.transform.tag == "Player")
            {
                //you're being watched :////
                playerSeen = true;
            }
            else
            {
                //you got lucky this time
                playerSeen = false;
            }
        }
    }

    private void FixedUpdate()
    {
        //if nav is running
        if (navEnabled)
        {
            //minus old height with current height to see direction enemy is moving in
            calculatedHeight = heightChange - transform.position.y;
            //set the height change to the current position of the y
            heightChange = transform.position.y;

            //if the enemy is within a jump link, animator is not null and it is in the air (height changed by more than 0.01)
            if (agent.isOnOffMeshLink && animatorComponent != null && (calculatedHeight > 0.01 || calculatedHeight < -0.01))
            {
                //use the trigger to jump!
                animatorComponent.GetComponent<Animator>().SetTrigger("Jump");
            }
            else
            {
                //if otherwise run else dont jump to be safe
                if (animatorComponent != null) { animatorComponent.GetComponent<Animator>().ResetTrigger("Jump"); }
            }

            //If player was seen in the raycast
            if (playerSeen)
            {
                //Stop navigation from spinning on the spot due to the enemy looking at the player
                agent.angularSpeed = 0;
                //find lookat rotation pos minus player character transform to create Look Direction
                lookAtRotation = transform.position - playerCharacter.transform.position;
                //if x is greater - that means the enemy is on the left side of the character, move rotator to simulate looking at player
                if (lookAtRotation.x > 0)
                {
                    lookAtRotation.y = -90;
                }
                else
                {
                    lookAtRotation.y = 90;
                }

                //fix angles for axis correction
                lookAtRotation.x = 0;
                lookAtRotation.z = 0;
                //set rotation of character equal to a slerped flat rotation due to character model and forward direction
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(lookAtRotation), 1);
            }
            else
            {
                //if player not seen reset navigation spint speed to default 270
                agent.angularSpeed = 270;
            }


            //if nav agent destination is near, Go to the next one
            if (!agent.pathPending && agent.remainingDistance < 0.5f)
                GotoNextPoint();
        }
    }

    //used on hitting an obstacle
    public void OnCollisionEnter(Collision collision)
    {
        //if tag = enemy, Go to the next one
        if (navEnabled == true) 
        {
            if (collision.gameObject.tag == "Enemy")
            {
                GotoNextPoint();
            }
        }
    }
}
