/*
 * Shares the last run's distance on the player's Facebook feed. Start picks iOS or Android sprites
 * and also makes them UIButton's original and alternate images; other platforms keep the inspector
 * values. On release, ShareScore makes sure the user is logged in with "publish_actions"
 * permission and then posts to "/me/feed". ShareScoreCallback writes the outcome into the popup's
 * first-child TextMesh and then shows the popup.
 */
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using UnityEngine;

public class ShareScoreButton : UIButton
{
	#region Variables

	public GameObject facebookSharePopup;
	public Sprite shareIOS;
	public Sprite shareIOSPressed;
	public Sprite shareAndroid;
	public Sprite shareAndroidPressed;
	public Texture2D shareImage;

	private SpriteRenderer _spriteRenderer;

    #endregion





    #region Methods

    void Start()
	{
		_spriteRenderer = GetComponent<SpriteRenderer> ();
		// Platforms other than iPhone and Android leave the sprite and both images unchanged.
		switch (Application.platform) {
		case RuntimePlatform.IPhonePlayer:
			_spriteRenderer.sprite = shareIOS;
			originalImage = shareIOS;
			alternateImage = shareIOSPressed;
			break;
		case RuntimePlatform.Android:
			_spriteRenderer.sprite = shareAndroid;
			originalImage = shareAndroid;
			alternateImage = shareAndroidPressed;
			break;
		}
	}

	public override void OnTouchUp()
	{
		base.OnTouchUp ();
		ShareScore ();
	}

	private void ShareScore()
	{
	    // Not logged in: request login with publish permission. The post is built and sent inside
	    // the login callback, so it happens only after the dialog returns, and this method exits
	    // at once.
	    if (!FB.IsLoggedIn)
	    {
	        FB.LogInWithPublishPermissions(new List<string>() { "publish_actions" }, res =>
	        {
	            Dictionary<string, string> props = new Dictionary<string, string>();
	            props["message"] = "I just traveled " + GameManager.instance.distanceCounter.ToString() +
	                               " meters in Vikings VS Waves";
	            props["link"] = "https://itunes.apple.com/us/app/vikings-vs-waves/idAPP_STORE_ID";
	            props["picture"] = "https://images.example/share.jpg";
	            FB.API("/me/feed", HttpMethod.POST, ShareScoreCallback, props);
            });
            return;
	    }

	    // Logged in but without the publish permission: same request-then-post path as above.
	    if (FB.IsLoggedIn && !AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions"))
	    {
	        FB.LogInWithPublishPermissions(new List<string>() { "publish_actions" }, res =>
	        {
	            Dictionary<string, string> props = new Dictionary<string, string>();
	            props["message"] = "I just traveled " + GameManager.instance.distanceCounter.ToString() +
	                               " meters in Vikings VS Waves";
	            props["link"] = "https://itunes.apple.com/us/app/vikings-vs-waves/idAPP_STORE_ID";
	            props["picture"] = "https://images.example/share.jpg";
	            FB.API("/me/feed", HttpMethod.POST, ShareScoreCallback, props);
            });
            return;
	    }

        // Already logged in with permission: build the same post and send it directly.
        Dictionary<string, string> propss = new Dictionary<string, string>();
        propss["message"] = "I just traveled " + GameManager.instance.distanceCounter.ToString() + " meters in Vikings VS Waves";
        propss["link"] = "https://itunes.apple.com/us/app/vikings-vs-waves/idAPP_STORE_ID";
        propss["picture"] = "https://images.example/share.jpg";

        FB.API("/me/feed", HttpMethod.POST, ShareScoreCallback, propss);
    }

    /// <summary>
    /// Shared by all three posting paths; a null result or one with Error set counts as a failure.
    /// </summary>
    private void ShareScoreCallback(IGraphResult result)
    {
        Debug.Log("FB DEBUG Entered ShareScoreCallback method");
        if (result == null)
        {
            Debug.Log("FB DEBUG ShareScoreCallback methods result parameter is null!");
        }
        if (result == null || result.Error != null)
        {
            Debug.Log("Error sharing status. System error: " + (result != null ? result.Error : null));
            // The popup's first child must carry a TextMesh; its text is written before the popup
            // is activated.
            facebookSharePopup.transform.GetChild(0).gameObject.GetComponent<TextMesh>().text = "Couldn't share score";
        }
        else
        {
            Debug.Log("Score successfully shared on Facebook");
            facebookSharePopup.transform.GetChild(0).gameObject.GetComponent<TextMesh>().text = "Score shared on Facebook";
        }
        facebookSharePopup.SetActive(true);
    }

    #endregion
}
