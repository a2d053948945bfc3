/*
 * Asks the server which items the user owns and mirrors the answer into the shop buttons and
 * OptionsManager.purchases.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class PurchaseCheck : MonoBehaviour {
    public Button[] purchaseButtons;
    public string[] purchases;
    int buttonSelected;
    public string postURL;
    const string POST_PURCHASE = "http://scores.example/evocore/checkPurchase.php?";

    void Start () {
        buttonSelected = 0;
        Invoke ("GetName", 0.1f);
    }

    public void GetName () {
        // buttonSelected indexes the reply and must be zero before each check, so calling
        // PurchaseChecker directly relies on it already being reset.
        buttonSelected = 0;
        PurchaseChecker (OptionsManager.options.username);
    }

    public void PurchaseChecker (string name) {
        StartCoroutine (PostPurchaseCheck (name));
    }

    IEnumerator PostPurchaseCheck (string name) {
        string postURL = POST_PURCHASE + "name=" + WWW.EscapeURL (name);
        WWW hsPost = new WWW (postURL);
        yield return hsPost;
        Debug.Log (hsPost.text);
        // Split on "/t". The reply needs at least one entry per button.
        purchases = hsPost.text.Split (new string[] { "/t" }, System.StringSplitOptions.RemoveEmptyEntries);
        foreach (Button b in purchaseButtons) {
            // Only the exact text "False" means not owned and keeps the button clickable. Any
            // other entry marks the item owned and disables its button.
            if (purchases[buttonSelected] == "False") {
                b.interactable = true;
                OptionsManager.options.purchases[buttonSelected] = false;
            } else {
                b.interactable = false;
                OptionsManager.options.purchases[buttonSelected] = true;
            }
            buttonSelected++;
        }
    }
}
