/*
 * Fades the black overlay image to transparent over 1.5 seconds, then deactivates this object
 * after a matching 1.5-second wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BlackscreenFade : MonoBehaviour {
    public Image blackScreen;

    private void Start()
    {
        StartCoroutine("SetActive");
    }

    void Update () {
        blackScreen.CrossFadeAlpha(0, 1.5f, false);
    }

    IEnumerator SetActive()
    {
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
    }

}
