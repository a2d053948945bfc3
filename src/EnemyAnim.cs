using System;
using UnityEngine;

public class EnemyAnim : MonoBehaviour
{
    //set in inspector
    public GameObject rootObj;
    //set in inspector - used for instance of a shotgun, where the hands can glitch around
    public GameObject leftTarget;
    public GameObject rightTarget;
    private AudioSource audioSource;
    //set in inspector
    public AudioClip step;
    //set in inspector - debug to show live data
    [Header("Debug - Do Not Edit")]
    private Vector3 currentPosition;
    public float comparedSpeed;
    public float animSpeed;
    public Vector3 currentMovementDirection;
    Animator anim;
    EnemyMovement moveScript;

    void Start()
    {
        //get movement script off root
        moveScript = rootObj.GetComponent<EnemyMovement>();
        anim = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
    }

    //when enemy is hit, play the hit animation
    public void HurtAnim()
    {
        anim.SetTrigger("hit");
    }

    private void FixedUpdate()
    {
        //calculate the speed of character with compared position
        comparedSpeed = Vector3.Distance(rootObj.transform.position, currentPosition);
        //add material to current speed movement direction with lerped positions (2 frames normally)
        currentMovementDirection = (currentPosition - transform.position).normalized;
        //set current position to the root transform position
        currentPosition = rootObj.transform.position;

        //if character is facing forwards direction and is moving right, used for animation purposes!
        if (currentMovementDirection.x > 0)
        {
            //based on y rotation
            if (rootObj.transform.eulerAngles.y < 180)
            {
                //if the direction is going to the right, but face left then whuh?
                //animator gets confused so this fixes it 
                //get return values of a backwards movements
                //animantor is a turd and needs the direction forced to -
                animSpeed = comparedSpeed * 20f;
                animSpeed = -animSpeed;
            }
        }

        //choose a direction here instead of inline to prevent a operator mapping issue which causes a console error for no reason
        //if moving right and rotation is facing backwards then output a positive value so the animation system will flip
        if (currentMovementDirection.x > 0)
        {
            if (rootObj.transform.eulerAngles.y > 180)
            {
                animSpeed = comparedSpeed * 20f;
            }
        }

        //same as above but opposite directional effect (Negatives all round)
        if (currentMovementDirection.x < 0)
        {
            if (rootObj.transform.eulerAngles.y < 180)
            {
                animSpeed = comparedSpeed * 20f;
            }
        }

        if (currentMovementDirection.x < 0)
        {
            if (rootObj.transform.eulerAngles.y > 180)
            {
                animSpeed = comparedSpeed * 20f;
                animSpeed = -animSpeed;
            }
        }
        //send animator a linear interpolated float of animated speed and set value (we need this for the 2d) movement
        anim.SetFloat("RunSpeed", Mathf.Lerp(anim.GetFloat("RunSpeed"), animSpeed, Time.deltaTime * 3f));
    }


    void OnAnimatorIK()
    {
        //allow the head to rotate fully
        anim.SetLookAtWeight(1);
        //if the player was seen, head should look at them!
        if (moveScript.playerSeen)
        {
            anim.SetLookAtPosition(moveScript.playerCharacter.transform.position);
        }

        //signify hands ik is relevant
        anim.SetIKPositionWeight(AvatarIKGoal.LeftHand, 1);
        anim.SetIKPositionWeight(AvatarIKGoal.RightHand, 1);
        anim.SetIKRotationWeight(AvatarIKGoal.LeftHand, 1);
        anim.SetIKRotationWeight(AvatarIKGoal.RightHand, 1);
        //set rotation and position of hands to a transform (used for instance on shotgun)
        anim.SetIKPosition(AvatarIKGoal.LeftHand, leftTarget.transform.position);
        anim.SetIKPosition(AvatarIKGoal.RightHand, rightTarget.transform.position);
        anim.SetIKRotation(AvatarIKGoal.LeftHand, leftTarget.transform.rotation);
        anim.SetIKRotation(AvatarIKGoal.RightHand, rightTarget.transform.rotation);
    }

    //used on animation of feet hitting floor
    public void PlaySound()
    {
        audioSource.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
        audioSource.volume = OptionsManager.options.soundVolume / 100f;
        audioSource.PlayOneShot(step);
    }
}
