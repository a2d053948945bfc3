/*
 * Each method opens one fixed external social-media page through Application.OpenURL.
 */
using UnityEngine;

public class SocialNetworks : MonoBehaviour {

	public void Facebook(){
    Application.OpenURL("https://www.facebook.com/examplestudio");
  }

  public void Twitter () {
    Application.OpenURL ("https://twitter.com/examplestudio");
  }

  public void YouTube () {
    Application.OpenURL ("https://www.youtube.com/channel/YOUR_CHANNEL_ID");
  }
}
