/*
 * During the animator's IK pass, pins both hands to marker objects and aims the head at a target.
 * Also plays footstep sounds whose volume depends on the sibling AnimatorStats' run speed.
 */
using UnityEngine;
public class IKHands : MonoBehaviour {
	public GameObject leftHandMarker;
	public GameObject rightHandMarker;
	public GameObject headTarget;
	public GameObject rootObj;
	private AudioSource audioSource;
	public AudioClip step;
	private Animator anim;
	private AnimatorStats animStat;
	void Start () {
		audioSource = GetComponent<AudioSource> ();
		anim = GetComponent<Animator> ();
		animStat = GetComponent<AnimatorStats> ();
	}
	void OnAnimatorIK () {
		// Full weights make the IK goals replace the animated hand poses entirely on each pass.
		anim.SetIKPositionWeight (AvatarIKGoal.LeftHand, 1f);
		anim.SetIKPositionWeight (AvatarIKGoal.RightHand, 1f);

		anim.SetIKRotationWeight (AvatarIKGoal.LeftHand, 1f);
		anim.SetIKRotationWeight (AvatarIKGoal.RightHand, 1f);

		anim.SetIKPosition (AvatarIKGoal.LeftHand, leftHandMarker.transform.position);
		anim.SetIKPosition (AvatarIKGoal.RightHand, rightHandMarker.transform.position);

		anim.SetIKRotation (AvatarIKGoal.LeftHand, leftHandMarker.transform.rotation);
		anim.SetIKRotation (AvatarIKGoal.RightHand, rightHandMarker.transform.rotation);

		anim.SetLookAtWeight (1f);

		anim.SetLookAtPosition (headTarget.transform.position);
	}
	public void PlaySound () {
		audioSource.pitch = Random.Range (0.9f, 1.1f);
		// Within 0.01 of zero the step still plays, but at volume 0. Once dead, the volume keeps
		// its last value.
		if (animStat.runSpeed < 0.01f && animStat.runSpeed > -0.01f) {
			audioSource.volume = 0;
		} else {
			if (ScoreTracker.scoreBoard.dead != true) {
				audioSource.volume = OptionsManager.options.soundVolume / 100;
			}
		}
		audioSource.PlayOneShot (step);  
	}
}
