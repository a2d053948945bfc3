/*
 * Singleton HUD controller for weapon pickup icons, the ammo count, pausing, and whether the touch
 * controls and their tutorial show. Pickups write the weapon mode and ammo straight into the
 * player's ShootingScript, which lowers the ammo while firing and calls UIReset when it runs out.
 * Pause and unpause swap the HUD for the pause panel and set the time scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {

    public static UIManager uiManager;

    public Image shotgunImage;
    public Image machineGunImage;
    public GameObject touchControls;
    public GameObject touchTutorial;
    public Text ammoText;
    public GameObject uI;
    public GameObject pauseUI;

    bool touchEnabled;

	void Start () {
        // The first instance claims the static slot, and any later one destroys its own game
        // object, so uiManager keeps pointing at the first.
        if (uiManager == null)
        {
            uiManager = this;
            Invoke("ChangeTouch", 0.05f);

        }
        else {
            Destroy(gameObject);
        }
	}

    /// <summary>
    /// Picking up a shotgun while not holding one clears machine gun mode and sets the ammo to the
    /// pickup amount. Picking one up while already holding it adds to the count. Example: 5 rounds
    /// held plus a 10-round pickup shows 15.
    /// </summary>
    public void ShotgunPickup (int roundsToAdd)
    {
        if (!PlayerManager.playerManager.weapon.GetComponent<ShootingScript>().shotgun)
        {
            ammoText.gameObject.SetActive(true);
            shotgunImage.gameObject.SetActive(true);
            machineGunImage.gameObject.SetActive(false);
            PlayerManager.playerManager.weapon.GetComponent<ShootingScript>().machinegun = false;
            PlayerManager.playerManager.weapon.GetComponent<ShootingScript>().shotgun = true;
            PlayerManager.playerManager.weapon.GetComponent<ShootingScript>().shotgunAmmo = roundsToAdd;
            ammoText.text = string.Empty + PlayerManager.playerManager.weapon.GetComponent<ShootingScript>().shotgunAmmo;

        }
        else if (PlayerManager.playerManager.weapon.GetComponent<ShootingScript>().shotgun)
        {
            PlayerManager.playerManager.weapon.GetComponent<ShootingScript>().shotgunAmmo += roundsToAdd;
            ammoText.text = string.Empty + PlayerManager.playerManager.weapon.GetComponent<ShootingScript>().shotgunAmmo;
        }
    }

    /// <summary>
    /// Mirrors ShotgunPickup for the machine gun: switching clears shotgun mode, and repeat pickups
    /// stack ammo.
    /// </summary>
    public void MachineGunPickup(int roundsToAdd)
    {
        if (!PlayerManager.playerManager.weapon.GetComponent<ShootingScript>().machinegun)
        {
            ammoText.gameObject.SetActive(true);
            shotgunImage.gameObject.SetActive(false);
            machineGunImage.gameObject.SetActive(true);
            PlayerManager.playerManager.weapon.GetComponent<ShootingScript>().machinegun = true;
            PlayerManager.playerManager.weapon.GetComponent<ShootingScript>().shotgun = false;
            PlayerManager.playerManager.weapon.GetComponent<ShootingScript>().machineGunAmmo = roundsToAdd;
            ammoText.text = string.Empty + PlayerManager.playerManager.weapon.GetComponent<ShootingScript>().machineGunAmmo;

        }
        else if (PlayerManager.playerManager.weapon.GetComponent<ShootingScript>().machinegun)
        {
            PlayerManager.playerManager.weapon.GetComponent<ShootingScript>().machineGunAmmo += roundsToAdd;
            ammoText.text = string.Empty + PlayerManager.playerManager.weapon.GetComponent<ShootingScript>().machineGunAmmo;
        }
    }
    
    public void UIReset ()
    {
        ammoText.gameObject.SetActive(false);
        shotgunImage.gameObject.SetActive(false);
        machineGunImage.gameObject.SetActive(false);
    }

    public void PauseGame() {
        // A time scale of 0 freezes physics and scaled-time waits while the pause panel shows.
        Time.timeScale = 0;
        uI.SetActive(false);
        pauseUI.SetActive(true);
    }

    public void UnPause (){
        Time.timeScale = 1;
        uI.SetActive(true);
        pauseUI.SetActive(false);
    }

    public void ChangeTouch()
    {
        touchEnabled = OptionsManager.options.touch;
        touchControls.SetActive(touchEnabled);
        // The tutorial reference may be unset, in which case only the controls are toggled.
        if(touchTutorial != null)
        {
            touchTutorial.SetActive(touchEnabled);
        }
    }

}
