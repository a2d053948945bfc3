/*
 * When the player enters this trigger, copies this object's inside flag to the CameraLead on the
 * main camera, if one was found.
 */
using UnityEngine;

public class cameraSwitcher : MonoBehaviour {
    public bool inside;
    public GameObject mainCamera;

	void Start () {
        mainCamera = GameObject.FindWithTag("MainCamera");
	}

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player" && mainCamera != null)
        {
            mainCamera.GetComponent<CameraLead>().inside = inside;
        }
    }

}
