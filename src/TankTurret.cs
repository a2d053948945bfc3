/*
 * Aims a tank at the object tagged Player only while it has line of sight. Each frame, a ray from
 * the turret toward the player decides playerSeen. When the first thing hit is tagged Player, the
 * turret eases its yaw toward the player and the barrel tilts to point at it.
 */
using UnityEngine;

public class TankTurret : MonoBehaviour {
    // What are we aiming at?
    public GameObject turret;
    public Vector3 lookAtRotation;
    public Vector3 debugDirecton;

    public GameObject barrel;
    public Vector3 barrelRotation;

    public bool playerSeen;

    // Track the red dot
    public GameObject player;

    void Start()
    {
        player = GameObject.FindWithTag("Player");
    }


    void Update()
    {
        // Using the Raycast tool, we will find if we can see the player
        RaycastHit hit = new RaycastHit();
        // Left unnormalised so the drawn ray ends exactly at the player; the raycast itself has no
        // length limit.
        Vector3 playerDirection = (player.transform.position - turret.transform.position);
        //Draw a bright red ray to show the direction the turret is firing towards
        Debug.DrawRay(turret.transform.position, playerDirection, Color.red);

        // Draw the raycast
        if (Physics.Raycast(turret.transform.position, playerDirection, out hit))
        {
            // Any other collider in the way counts as blocked, including an untagged child
            // collider of the player, since hit.transform is the collider's own transform.
            if (hit.transform.tag == "Player")
            {
                // I can see the player
                playerSeen = true; 
                // Look at the red dot
                lookAtRotation = player.transform.position - transform.position;
                debugDirecton = lookAtRotation;

                //If you don't want the height to effect the rotation, but rather keep the rotation always on the Y axis, use the below variable
                lookAtRotation.y = 0;

                // With height removed, the turret only turns about the vertical axis.
                Quaternion targetRotation = Quaternion.LookRotation(lookAtRotation);
                // Moves a deltaTime fraction of the remaining angle each frame, about one sixtieth
                // at 60 fps, so the turn eases in rather than snapping.
                turret.transform.rotation = Quaternion.Slerp(turret.transform.rotation, targetRotation, 1f * Time.deltaTime);

                //Barrel Rotation

                Vector3 localRotation = barrel.transform.InverseTransformPoint(player.transform.position);  //Want to convert the global position you want to look at to local position
                localRotation.x = 0;  //Set desired axis to 0 so it doens't swivel on that said axis.  Note the axis swiveling will be default and depend upon your model import axis.
                barrelRotation = barrel.transform.TransformPoint(localRotation);  //Then convert back to world or Global position.
                // The zeroed local x puts the target in the barrel's local YZ plane, so LookAt
                // only tilts the barrel up or down.
                barrel.transform.LookAt(barrelRotation);
            }
            else
            {
                playerSeen = false;
            }



        }

    }

}
