/*
 * Shows an enemy's health on a slider that turns to face the main camera each frame. The slider is
 * filled from EnemyStats.resultantHealth 0.15 seconds after Start, and each AdjustHealth call
 * updates it and plays a Hit animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyHealthBar : MonoBehaviour
{
    public GameObject mainCamera;
    public Slider healthSlider;
    public GameObject enemyRoot;

    // Use this for initialization
    void Start()
    {

        mainCamera = GameObject.FindWithTag("MainCamera");

        Invoke("GetStats", 0.15f);

    }

    Vector3 finalRot;

    void GetStats()
    {
        healthSlider.maxValue = enemyRoot.GetComponent<EnemyStats>().resultantHealth;
        healthSlider.value = enemyRoot.GetComponent<EnemyStats>().resultantHealth;
    }

    public void AdjustHealth(int value)
    {
        // Sets an absolute value, not a change.
        healthSlider.value = value;
        GetComponent<Animator>().SetTrigger("Hit");
    }

    void LateUpdate()
    {
        transform.LookAt(mainCamera.transform, transform.up);
        finalRot = transform.eulerAngles;
        // Zeroing pitch and roll after LookAt leaves only yaw, so the bar stays upright.
        finalRot.x = 0;
        finalRot.z = 0;
        transform.rotation = Quaternion.Euler(finalRot);
    }
}
