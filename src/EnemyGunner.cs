/*
 * Poses an IK-driven enemy body from scene target objects. In each IK pass it moves and turns the
 * root to follow footTarget and pins both foot targets to the height footTarget had at Start. It
 * then gives the Animator full-weight IK goals for hands and feet and points the head at the
 * object tagged Player.
 */
using UnityEngine;

public class EnemyGunner : MonoBehaviour
{

    public GameObject leftTarget, rightTarget, footTarget, leftFootTarget, rightFootTarget;
    GameObject player;

    Animator anim;

    /// <summary>
    /// Ground height read once from footTarget at Start; both foot targets are clamped to it on
    /// every pass.
    /// </summary>
    float yPos;

    // Use this for initialization

    void Start()
    {
        anim = GetComponent<Animator>();


        yPos = footTarget.transform.position.y;

        // Find player
        player = GameObject.FindWithTag("Player");
    }

    /// <summary>
    /// Called by the Animator during its IK pass, so the goals set here override the animated pose
    /// for that frame.
    /// </summary>
    void OnAnimatorIK(int layerIndex)
    {
        //Move the robot
        transform.position = footTarget.transform.position;

        //Zero out the x value of the rotation so the robot does not lean forward
        Vector3 finalRot = footTarget.transform.eulerAngles;
        // Keeps yaw and roll only; a target rotation of (15, 90, 0) becomes (0, 90, 0).
        finalRot.x = 0;
        transform.rotation = Quaternion.Euler(finalRot);

        Vector3 leftFootypos = leftFootTarget.transform.position;
        // Only the height is forced; x and z of the foot targets stay where they are.
        leftFootypos.y = yPos;
        leftFootTarget.transform.position = leftFootypos;

        Vector3 rightFootypos = rightFootTarget.transform.position;
        rightFootypos.y = yPos;
        rightFootTarget.transform.position = rightFootypos;

        //IK for hands
        anim.SetIKPositionWeight(AvatarIKGoal.LeftHand, 1);
        anim.SetIKPositionWeight(AvatarIKGoal.RightHand, 1);

        anim.SetIKRotationWeight(AvatarIKGoal.LeftHand, 1);
        anim.SetIKRotationWeight(AvatarIKGoal.RightHand, 1);


        //IK for feet
        anim.SetIKPositionWeight(AvatarIKGoal.LeftFoot, 1);
        anim.SetIKPositionWeight(AvatarIKGoal.RightFoot, 1);

        anim.SetIKRotationWeight(AvatarIKGoal.LeftFoot, 1);
        anim.SetIKRotationWeight(AvatarIKGoal.RightFoot, 1);


        //Head look at player
        anim.SetLookAtWeight(1);
        anim.SetLookAtPosition(player.transform.position);

        //IK for feet position and rotation 
        anim.SetIKPosition(AvatarIKGoal.LeftFoot, leftFootTarget.transform.position);
        anim.SetIKPosition(AvatarIKGoal.RightFoot, rightFootTarget.transform.position);

        anim.SetIKRotation(AvatarIKGoal.LeftFoot, leftFootTarget.transform.rotation);
        anim.SetIKRotation(AvatarIKGoal.RightFoot, rightFootTarget.transform.rotation);


        //IK for weapon position and rotation
        anim.SetIKPosition(AvatarIKGoal.LeftHand, leftTarget.transform.position);
        anim.SetIKPosition(AvatarIKGoal.RightHand, rightTarget.transform.position);

        anim.SetIKRotation(AvatarIKGoal.LeftHand, leftTarget.transform.rotation);
        anim.SetIKRotation(AvatarIKGoal.RightHand, rightTarget.transform.rotation);
    }
}
