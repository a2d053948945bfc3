/*
 * Bobs EnemyBody's local height around 0.75, up and down by 0.25, on a sine wave whose rate is set
 * by speed.
 */
using UnityEngine;

public class FlyingEnemyScript : MonoBehaviour
{
    public Transform EnemyBody;
    public float speed;
    public Vector3 standardPosition = new Vector3(0.0f, 1.0f, 0.0f);

    void Update()
    {
        Vector3 tempPos = new Vector3(0.0f, 0.75f + 0.25f * Mathf.Sin(speed * Time.time), 0.0f);
        EnemyBody.localPosition = Vector3.Slerp(EnemyBody.localPosition, tempPos, speed / Time.deltaTime);
    }
}
