using UnityEngine;
public class ArmourPickup : MonoBehaviour {
	public float amountToRotate;
	public int amountOfArmour;
	[Header("Debug - Do Not Edit")]
	public Vector3 rotation;
	void Start () {
		
	}
	void FixedUpdate () {
		rotation = transform.eulerAngles;
		rotation.z += amountToRotate;
		transform.rotation = Quaternion.Euler (rotation);
	}
	public void OnTriggerEnter(Collider other){
		if (other.gameObject.layer == 11) {
			ScoreTracker.scoreBoard.AddArmour (amountOfArmour);
			Destroy (gameObject);
		}
	}
}
