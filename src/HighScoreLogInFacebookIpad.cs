/*
 * A Facebook login/logout toggle for the high-score screen. OnEnable sets the normal and pressed
 * sprites from the current login state, and it runs again on app pause and one second after each
 * release.
 */
using UnityEngine;
using Facebook.Unity;

public class HighScoreLogInFacebookIpad : UIButton {

	public Sprite logIn;
	public Sprite logInPressed;
	public Sprite logOut;
	public Sprite logOutPressed;
    public GetFacebookScores scoreManager;

	void OnEnable() {
		if (FB.IsLoggedIn) {
			GetComponent<SpriteRenderer>().sprite = logOut;
			originalImage = logOut;
			alternateImage = logOutPressed;
		} else {
			GetComponent<SpriteRenderer>().sprite = logIn;
			originalImage = logIn;
			alternateImage = logInPressed;
		}
	}

	void OnApplicationPause (bool paused){
		OnEnable ();
	}

	public override void OnTouchUp()
	{
		base.OnTouchUp();
		// When logged in, this logs out and loads only the player's own high score; otherwise it
		// requests friends' high scores.
		if (FB.IsLoggedIn) {
			FB.LogOut();
            scoreManager.GetMyHighscore();
        } else {
			scoreManager.GetFriendsHighscores();

		}
		// Refreshes the sprites one second later, after the login state may have changed.
		Invoke("OnEnable", 1f);
	}
}
