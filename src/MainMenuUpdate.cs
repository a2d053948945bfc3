/*
 * Copies the username and gold value from the shared options object into every listed text label,
 * once on start and again whenever MakeUpdate is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuUpdate : MonoBehaviour {

    public Text[] usernames;
    public Text[] goldTexts;

	void Start () {

        foreach (var username in usernames)
        {
            // Concatenating with an empty string turns the value into text.
            username.text = string.Empty + OptionsManager.options.username;
        }
        foreach (var gold in goldTexts)
        {
            gold.text = string.Empty + OptionsManager.options.gold;
        }
	}

    public void MakeUpdate ()
    {
        foreach (var username in usernames)
        {
            username.text = string.Empty + OptionsManager.options.username;
        }
        foreach (var gold in goldTexts)
        {
            gold.text = string.Empty + OptionsManager.options.gold;
        }
    }
}
