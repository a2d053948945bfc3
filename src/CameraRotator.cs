/*
 * Spins this object about its y axis a little every frame.
 */
using UnityEngine;

public class CameraRotator : MonoBehaviour {
    public Vector3 nextTurn;
    public float speed;

    // Update is called once per frame
    void Update () {
        nextTurn = transform.eulerAngles;
        // Turns 0.001 × speed degrees per frame rather than per second, so speed 1000 gives one
        // degree each frame.
        nextTurn.y += 0.001f * speed;
        transform.rotation = Quaternion.Euler (nextTurn);
    }
}
