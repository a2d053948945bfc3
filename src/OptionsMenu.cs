/*
 * Loads settings from OptionsManager into the options screen and writes the player's changes back.
 * SelectOptions fills the sliders and toggle. It then re-applies the saved difficulty and graphics
 * level through the same methods the buttons call, so the highlights and screen settings match the
 * stored values. Each level method highlights its own button by copying highlightedColor into
 * normalColor and resets the other two to standardColor. Changes stay in OptionsManager until
 * SaveOptions writes them.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsMenu : MonoBehaviour {
    public Slider musicSlider;
    public Slider soundSlider;
    public Toggle touchToggle;
    public Button easyButton;
    public Button mediumButton;
    public Button hardButton;
    public Button highGraphics;
    public Button mediumGraphics;
    public Button lowGraphics;
    public ColorBlock standardColor;
    bool sliderUpdate;
    public Resolution resolution;
    public Text[] credits;

    private void Start () {
        // Keeps the display's current mode as the resolution that HighGraphics restores.
        resolution = Screen.currentResolution;
        Debug.Log (resolution.ToString ());
    }

    public void SelectOptions () {
        // Stops UpdateOptions from writing while the sliders are set below. Otherwise a call made
        // after musicSlider is set, but before soundSlider is, could store a stale sound volume.
        sliderUpdate = false;
        OptionsManager.options.LoadData ();
        musicSlider.value = OptionsManager.options.musicVolume;
        Debug.Log ("Music Slider Set to " + OptionsManager.options.musicVolume);
        soundSlider.value = OptionsManager.options.soundVolume;
        Debug.Log ("Sound Slider Set to " + OptionsManager.options.soundVolume);
        touchToggle.isOn = OptionsManager.options.touch;

        // Skipped when easyButton is unassigned. Codes are 1 easy, 2 medium and 3 hard; any other
        // value leaves all three buttons at standardColor.
        if (easyButton != null) {
            easyButton.colors = standardColor;
            mediumButton.colors = standardColor;
            hardButton.colors = standardColor;
            if (OptionsManager.options.difficulty == 1) {
                EasyDifficulty ();
            } else if (OptionsManager.options.difficulty == 2) {
                MediumDifficulty ();
            } else if (OptionsManager.options.difficulty == 3) {
                HardDifficulty ();
            }
        }

        // Skipped when highGraphics is unassigned. Codes are 1 high, 2 medium and 3 low.
        // Re-applying a level here also changes the screen resolution and quality settings.
        if (highGraphics != null) {
            highGraphics.colors = standardColor;
            mediumGraphics.colors = standardColor;
            lowGraphics.colors = standardColor;
            if (OptionsManager.options.graphicsQuality == 1) {
                HighGraphics ();
            } else if (OptionsManager.options.graphicsQuality == 2) {
                MediumGraphics ();
            } else if (OptionsManager.options.graphicsQuality == 3) {
                LowGraphics ();
            }
        }

        sliderUpdate = true;
    }

    public void HighGraphics () {
        // Sets fullscreen at the resolution captured in Start, with full-size textures, five pixel
        // lights and 2x multisample anti-aliasing.
        Screen.SetResolution (resolution.width, resolution.height, true);
        QualitySettings.masterTextureLimit = 0;
        QualitySettings.pixelLightCount = 5;
        QualitySettings.antiAliasing = 2;
        OptionsManager.options.graphicsQuality = 1;
        ColorBlock cb = highGraphics.colors;
        cb.normalColor = highGraphics.colors.highlightedColor;
        highGraphics.colors = cb;
        lowGraphics.colors = standardColor;
        mediumGraphics.colors = standardColor;
        // High quality turns best-fit sizing off on the credits text, and the other two levels
        // turn it on.
        if (credits.Length != 0) {
            foreach (Text t in credits) {
                t.resizeTextForBestFit = false;
            }
        }
    }

    public void MediumGraphics () {
        // Sets fixed 1366×768 fullscreen, with textures at half size (masterTextureLimit 1) and
        // anti-aliasing off.
        Screen.SetResolution (1366, 768, true);
        QualitySettings.masterTextureLimit = 1;
        QualitySettings.pixelLightCount = 3;
        QualitySettings.antiAliasing = 0;
        OptionsManager.options.graphicsQuality = 2;
        ColorBlock cb = mediumGraphics.colors;
        cb.normalColor = mediumGraphics.colors.highlightedColor;
        mediumGraphics.colors = cb;
        lowGraphics.colors = standardColor;
        highGraphics.colors = standardColor;
        if (credits.Length != 0) {
            foreach (Text t in credits) {
                t.resizeTextForBestFit = true;
            }
        }
    }

    public void LowGraphics () {
        // Sets fixed 1024×576 fullscreen, with quarter-size textures and a single pixel light.
        Screen.SetResolution (1024, 576, true);
        QualitySettings.masterTextureLimit = 2;
        QualitySettings.pixelLightCount = 1;
        QualitySettings.antiAliasing = 0;
        OptionsManager.options.graphicsQuality = 3;
        ColorBlock cb = lowGraphics.colors;
        cb.normalColor = lowGraphics.colors.highlightedColor;
        lowGraphics.colors = cb;
        highGraphics.colors = standardColor;
        mediumGraphics.colors = standardColor;
        if (credits.Length != 0) {
            foreach (Text t in credits) {
                t.resizeTextForBestFit = true;
            }
        }
    }

    public void UpdateOptions () {
        if (sliderUpdate) {
            // Copies both slider values on every call, then has MusicManager apply them.
            OptionsManager.options.soundVolume = soundSlider.value;
            OptionsManager.options.musicVolume = musicSlider.value;
            MusicManager.musicManager.AdjustVolume ();
        }
    }

    public void EasyDifficulty () {
        // Changes only the stored code and the highlight; nothing is saved until SaveOptions runs.
        OptionsManager.options.difficulty = 1;
        ColorBlock cb = easyButton.colors;
        cb.normalColor = easyButton.colors.highlightedColor;
        easyButton.colors = cb;
        mediumButton.colors = standardColor;
        hardButton.colors = standardColor;
    }

    public void MediumDifficulty () {
        OptionsManager.options.difficulty = 2;
        ColorBlock cb = mediumButton.colors;
        cb.normalColor = mediumButton.colors.highlightedColor;
        easyButton.colors = standardColor;
        mediumButton.colors = cb;
        hardButton.colors = standardColor;
    }

    public void HardDifficulty () {
        OptionsManager.options.difficulty = 3;
        ColorBlock cb = hardButton.colors;
        cb.normalColor = hardButton.colors.highlightedColor;
        easyButton.colors = standardColor;
        mediumButton.colors = standardColor;
        hardButton.colors = cb;
    }

    public void ChangeTouch () {
        OptionsManager.options.touch = touchToggle.isOn;
    }

    public void SaveOptions () {
        OptionsManager.options.SaveData ();
    }
}
