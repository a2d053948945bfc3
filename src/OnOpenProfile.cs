/*
 * Shows which character skins are owned and which is selected, lets the player pick one, and saves
 * the choice to OptionsManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnOpenProfile : MonoBehaviour {
    public Button[] skinChoices;
    public ColorBlock standardColor;
    int choiceSelection;

    private void Start () {
        OnOpen ();
    }

    public void OnOpen () {
        choiceSelection = 0;
        foreach (Button b in skinChoices) {
            // A skin button is clickable only if its purchase flag is set.
            b.interactable = OptionsManager.options.purchases[choiceSelection];
            choiceSelection++;
            // choiceSelection is incremented first, so it equals characterSkin + 1 on that skin's
            // own button. For example, skin 2 highlights the third button.
            if (choiceSelection == OptionsManager.options.characterSkin + 1) {
                ColorBlock cb = b.colors;
                cb.normalColor = b.colors.highlightedColor;
                b.colors = cb;
            } else {
                b.colors = standardColor;
            }
        }
        choiceSelection = OptionsManager.options.characterSkin;
    }

    public void SelectSkin (int skinToApply) {
        foreach (Button b in skinChoices) {
            b.colors = standardColor;
        }
        ColorBlock cb = skinChoices[skinToApply].colors;
        cb.normalColor = skinChoices[skinToApply].colors.highlightedColor;
        skinChoices[skinToApply].colors = cb;
        // The pick is only held here and is stored when AcceptChoices runs.
        choiceSelection = skinToApply;
    }

    public void AcceptChoices () {
        OptionsManager.options.characterSkin = choiceSelection;
        OptionsManager.options.SaveData ();
    }
}
