using UnityEngine;
using System.Collections;

public class ShootingScript : MonoBehaviour {

	[Header ("Editable Values")]
	public float normalShotDelay;
	public float shotgunShotDelay;
	public float machinegunShotDelay;
	public GameObject rifleEnd;
	public GameObject muzzleFlash;
	public AudioClip gunSound;

	[Header("Do Not Edit")]
	public bool shotgun;
	public int shotgunAmmo;

	public bool machinegun;
	public int machineGunAmmo;

	public float modifiedShotDelay;
	private AudioSource audioSource;
	public bool readyToShoot = true;

	void Start () {
		modifiedShotDelay = normalShotDelay;
		audioSource = GetComponent<AudioSource> ();

	}
		
	void Update ()
	{
		if (PlayerInput.inputManager.aimX != 0 || PlayerInput.inputManager.aimY != 0) {
			if (readyToShoot) {
				readyToShoot = false;
				GameObject bullet = ObjectPool.pooler.GetPooledObject ("Bullet");
				if (bullet != null) {
					audioSource.pitch = Random.Range (0.9f, 1.1f);
					audioSource.volume = OptionsManager.options.soundVolume / 200f;
					audioSource.PlayOneShot (gunSound);
					bullet.transform.position = rifleEnd.transform.position;
					bullet.transform.rotation = rifleEnd.transform.rotation;
					bullet.SetActive (true);

					Vector3 muzzleRot = new Vector3 (Random.Range (0, 90), 0, 0);
					muzzleFlash.transform.localRotation = Quaternion.Euler (muzzleRot);
					muzzleFlash.SetActive (true);
					StartCoroutine (MuzzleOff ());
				}
				if (shotgun) {
					modifiedShotDelay = shotgunShotDelay;
					shotgunAmmo--;
					GameObject bullet2 = ObjectPool.pooler.GetPooledObject ("Bullet");
					if (bullet2 != null) {
						bullet2.transform.position = rifleEnd.transform.position;
						Vector3 bulletRot = rifleEnd.transform.eulerAngles;
						bulletRot.z = bulletRot.z + Random.Range (-5, 5);
						bullet2.transform.rotation = Quaternion.Euler (bulletRot);
						bullet2.SetActive (true);
					}
					GameObject bullet3 = ObjectPool.pooler.GetPooledObject ("Bullet");
					if (bullet3 != null) {
						bullet3.transform.position = rifleEnd.transform.position;
						Vector3 bulletRot = rifleEnd.transform.eulerAngles;
						bulletRot.z = bulletRot.z + Random.Range (-5, 5);
						bullet3.transform.rotation = Quaternion.Euler (bulletRot);
						bullet3.SetActive (true);
					}
					UIManager.uiManager.ammoText.text = string.Empty + shotgunAmmo;
					if (shotgunAmmo == 0) {
						shotgun = false;
						modifiedShotDelay = normalShotDelay;
						UIManager.uiManager.UIReset ();
					}
				}
				if (machinegun) {
					modifiedShotDelay = machinegunShotDelay;
					machineGunAmmo--;
					UIManager.uiManager.ammoText.text = string.Empty + machineGunAmmo;
					if (machineGunAmmo == 0) {
						machinegun = false;
						modifiedShotDelay = normalShotDelay;
						UIManager.uiManager.UIReset ();
					}
				}
				StartCoroutine ("ShotReset");
			}
		}
	}

	IEnumerator ShotReset() {
		yield return new WaitForSeconds (modifiedShotDelay);
		readyToShoot = true;
	}

	IEnumerator MuzzleOff() {
		yield return new WaitForSeconds (0.1f);
		muzzleFlash.SetActive (false);
	}
		
}
