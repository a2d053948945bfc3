/*
 * After a 0.1-second delay, gives every listed renderer the material selected by the options'
 * characterSkin index.
 */
using UnityEngine;
public class SkinSelector : MonoBehaviour {
	public SkinnedMeshRenderer[] meshRenders;
	void Start () {
		Invoke ("SelectSkin", 0.1f);
	}
	public void SelectSkin(){
		foreach (SkinnedMeshRenderer meshRender in meshRenders) {
			meshRender.material = OptionsManager.options.skinSelections [OptionsManager.options.characterSkin];
		}
	}
}
