using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneAndURLLoader : MonoBehaviour
{
    PauseMenu m_PauseMenu;

    void Awake()
    {
        // PauseMenu must sit on this object or a child, since SceneLoad closes it before loading.
        m_PauseMenu = GetComponentInChildren<PauseMenu>();
    }

    public void SceneLoad(string sceneName)
    {
        //find pausemenu var in options and close
        m_PauseMenu.MenuOff();
        //load scene chosen
        SceneManager.LoadScene(sceneName);
    }

    public void LoadURL(string url)
    {
        //open url chosen
        Application.OpenURL(url);
    }
}
