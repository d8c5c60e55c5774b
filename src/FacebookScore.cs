/*
 * Initializes the Facebook SDK once and activates the app when that succeeds. SubmitHighScore
 * posts a score to /me/scores when the current access token already holds publish_actions.
 * Otherwise it requests that permission and posts from the login callback. Graph errors are only
 * printed by ScoreCallback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FacebookScore : MonoBehaviour
{
    public static string APP_ID = "YOUR_FACEBOOK_APP_ID";

	void Awake()
	{
		// Skipping Init when the SDK is already initialized lets several instances run Awake
		// without initializing twice.
		if (!Facebook.Unity.FB.IsInitialized)
		{
			Facebook.Unity.FB.Init(InitCallback, null);
		}
	}

	void InitCallback()
	{
		if (Facebook.Unity.FB.IsInitialized)
		{
			Facebook.Unity.FB.ActivateApp();
		}
		else {
			Debug.Log("Failed to Initialize the Facebook SDK");
		}
	
	}



    public static void SubmitHighScore(int score) {

		// Reads the current token, so a Facebook user must already be logged in.
		IEnumerable<string> permissions = Facebook.Unity.AccessToken.CurrentAccessToken.Permissions;
		bool hasPublishAction = false;

		foreach (string perm in permissions)
		{
			print(perm);

			if (perm.Equals("publish_actions"))
			{
				hasPublishAction = true;
			}
		}


		if (hasPublishAction)
        {
            //AccessToken.CurrentAccessToken has the Permission. 
			Dictionary<string, string> data = new Dictionary<string, string>();
            data["score"] = score.ToString();

			Facebook.Unity.FB.API("/me/scores", Facebook.Unity.HttpMethod.POST, ScoreCallback, data);
        }else
        {
            //Lets ask for the Permission
			List<string> perms = new List<string>() { "publish_actions" }; 

			Facebook.Unity.FB.LogInWithPublishPermissions(perms, delegate (Facebook.Unity.ILoginResult res)
			{
				//submit score if there are the correct permissions
				Dictionary<string, string> data = new Dictionary<string, string>();
				data["score"] = score.ToString();

				Facebook.Unity.FB.API("/me/scores", Facebook.Unity.HttpMethod.POST, ScoreCallback, data);
			});
            
        }

    }

    /// <summary>
    /// Only failures are reported; a successful response is ignored.
    /// </summary>
    private static void ScoreCallback(Facebook.Unity.IGraphResult result)
    {
        if (result.Error != null)
        {
            print(result.Error);
        }
    }
}
