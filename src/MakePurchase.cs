/*
 * Buys a shop item with gold and reports the new ownership state. GetName records the chosen item
 * index. Checkout, given the cost, marks the item owned, subtracts the gold and starts
 * PostMakePurchase, which sends the name, the remaining gold and five purchase flags.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class MakePurchase : MonoBehaviour {
    public int purchaseNumber;
    public string[] purchaseText;
    int numberParsed;
    const string POST_PURCHASE = "http://scores.example/evocore/purchaseCheckout.php?";

    public void GetName (int purchaseButton) {
        purchaseNumber = purchaseButton;
    }

    public void Checkout (int goldCost) {
        numberParsed = 0;
        // Equal gold is enough: 100 gold buys a 100-cost item and leaves 0. With less gold,
        // nothing changes.
        if (OptionsManager.options.gold > goldCost || OptionsManager.options.gold == goldCost) {
            OptionsManager.options.purchases[purchaseNumber] = true;
            // Copies each flag from OptionsManager into purchaseText as "True" or "False", so
            // purchaseText must be no longer than purchases.
            foreach (string s in purchaseText) {
                if (OptionsManager.options.purchases[numberParsed] == false) {
                    purchaseText[numberParsed] = "False";
                } else {
                    purchaseText[numberParsed] = "True";
                }
                numberParsed++;
            }
            purchaseText[purchaseNumber] = "True";
            OptionsManager.options.gold -= goldCost;
            StartCoroutine (PostMakePurchase (OptionsManager.options.username, OptionsManager.options.gold.ToString ()));
        }
    }

    IEnumerator PostMakePurchase (string name, string goldToPost) {
        // Reads purchaseText indexes 0 through 4, so the array needs at least five entries.
        string postURL = POST_PURCHASE + "name=" + WWW.EscapeURL (name) + "&gold=" + WWW.EscapeURL (goldToPost) + "&purchase1=" + WWW.EscapeURL (purchaseText[0]) + "&purchase2=" + WWW.EscapeURL (purchaseText[1]) + "&purchase3=" + WWW.EscapeURL (purchaseText[2]) + "&purchase4=" + WWW.EscapeURL (purchaseText[3]) + "&purchase5=" + WWW.EscapeURL (purchaseText[4]);
        WWW hsPost = new WWW (postURL);
        yield return hsPost;
        // These follow-up calls run whether or not the request succeeded, and they need those
        // components on this same GameObject.
        GetComponent<ScoreUpdater> ().UpdateGoldOnly ();
        GetComponent<PurchaseCheck> ().GetName ();
        GetComponent<MainMenuUpdate> ().MakeUpdate ();
        Debug.Log (hsPost + "Gold Posted");
    }
}
