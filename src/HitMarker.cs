using UnityEngine;
using UnityEngine.UI;

public class HitMarker : MonoBehaviour {

	public Text HitAmount;
	public float movementSpeed;
	[Header("Debug - Do Not Edit")]
	public GameObject mainCamera;
	Vector3 finalRot;
	Vector3 moveto;

	void Start () {
		mainCamera = GameObject.FindWithTag ("MainCamera");
	}

	public void OnEntry (int damageAmount) {
		HitAmount.text = string.Empty + damageAmount;
		Invoke ("OnFinish", 1f);
	}

	void LateUpdate ()
	{
		transform.LookAt (mainCamera.transform, transform.up);
		finalRot = transform.eulerAngles;
		finalRot.x = 0;
		finalRot.z = 0;
		transform.rotation = Quaternion.Euler (finalRot);

		moveto = transform.localPosition;
		moveto.x -= Random.Range (0, movementSpeed);
		moveto.y += movementSpeed;
		moveto.z -= Random.Range (0, movementSpeed);
		transform.localPosition = moveto;
	}

	void OnFinish() {
		gameObject.SetActive (false);
	}
}
