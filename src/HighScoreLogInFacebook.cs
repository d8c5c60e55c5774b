/*
 * Toggles Facebook: when logged in it logs out and shows the local score; when logged out it
 * starts the friends'-score login.
 */
using UnityEngine;

public class HighScoreLogInFacebook : UIButton {

    public GetFacebookScores scoreManager;

    public override void OnTouchUp()
    {
        base.OnTouchUp();

		//logout
		if (Facebook.Unity.FB.IsLoggedIn)
		{
			Facebook.Unity.FB.LogOut();
			scoreManager.GetMyHighscore();
		}
		else
		{
			scoreManager.GetFriendsHighscores();
		}
		
	}
}
