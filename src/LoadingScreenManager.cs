/*
 * Loads the scene with the given build index immediately through SceneManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScreenManager : MonoBehaviour {

    public static void LoadScene (int sceneNumber) {
        SceneManager.LoadScene (sceneNumber);
    }
}
