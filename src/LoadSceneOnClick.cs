/*
 * Passes a scene index from a UI event on to LoadingScreenManager.LoadScene.
 */
using UnityEngine;

public class LoadSceneOnClick : MonoBehaviour
{
    public void LoadScene(int sceneToLoad)
    {
        LoadingScreenManager.LoadScene(sceneToLoad);
    }


}
