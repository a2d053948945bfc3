using UnityEngine;
using System.IO;
using UnityEngine.UI;

public class OptionsManager : MonoBehaviour
{


    public static OptionsManager options;

    [Header("Game Data - Do Not Edit")]
    public string username;
    public string password;

    public int highScore, gold;

    public int difficulty;


    public int score;

    public float graphicsQuality, musicVolume, soundVolume;

    public bool loggedIn, RememberMe;

    public bool[] purchases;


    // Skin
    public int characterSkin;
    public Material[] skinSelections;
    public PlayerData data;


    public bool touch = true;

    void Start()
    {
        if (options != null)
        {
            Destroy(gameObject);
        }
        else
        {
            options = this;
            DontDestroyOnLoad(gameObject);
        }


        LoadData();
        Application.targetFrameRate = 60;
    }

    public void SaveData()
    {

        data = new PlayerData();


        if (RememberMe)
        {
            data.username = username;
        }
        else
        {
            data.username = string.Empty;
        }

        data.difficulty = difficulty;
        data.musicVolume = musicVolume;
        data.soundVolume = soundVolume;
        data.touch = touch;
        data.graphicsQuality = graphicsQuality;
        data.characterSkin = characterSkin;

        File.WriteAllText(Application.persistentDataPath + "/info.dat", JsonUtility.ToJson(data));
    }


    public void LoadData()
    {
        if (File.Exists(Application.persistentDataPath + "/info.dat"))
        {
            PlayerData loaded;
            try
            {
                loaded = JsonUtility.FromJson<PlayerData>(File.ReadAllText(Application.persistentDataPath + "/info.dat"));
            }
            catch (System.ArgumentException)
            {
                return;
            }
            if (loaded == null)
                return;

            data = loaded;
            difficulty = data.difficulty;
            graphicsQuality = data.graphicsQuality;
            musicVolume = data.musicVolume;
            soundVolume = data.soundVolume;
            touch = data.touch;
            characterSkin = data.characterSkin;

            if (data.username != string.Empty)
            {
                username = data.username;
            }
        }
    }
}

[System.Serializable]
public class PlayerData
{

    // Settings
    public int difficulty;
    public float musicVolume, soundVolume;
    public bool touch;

    public int characterSkin;

    public string username;
    public float graphicsQuality;
}
