/*
 * Applies the OptionsManager.skinSelections material for a skin index to every listed skinned mesh
 * renderer.
 */
using UnityEngine;

public class PlayerSkinChanger : MonoBehaviour {
    public SkinnedMeshRenderer[] meshRenders;

    public void SelectSkin (int skin) {
        foreach (SkinnedMeshRenderer s in meshRenders) {
            s.material = OptionsManager.options.skinSelections[skin];
        }
    }
}
