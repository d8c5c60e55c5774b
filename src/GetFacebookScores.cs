/*
 * Fills a vertical scroll view with high-score rows each time the object is enabled. When logged
 * in to Facebook it fetches the app's scores from the Graph API; otherwise it shows a single local
 * entry. Both paths end in UpdateScrollView, which sorts, lays out and sizes the scrolling range.
 * While parsing remote scores it resubmits the local high score for the current user if the
 * server's is lower.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

public class GetFacebookScores : MonoBehaviour
{

	public GameObject highScoreCellPrefab;

	private VerticalScrollView highScoreSV;
	/// <summary>
	/// Grandchild of the scroll view (first child's first child) that holds the instantiated cells.
	/// </summary>
	private Transform _scrollViewOffset;

    void Start()
    {
		
		highScoreSV = GetComponent<VerticalScrollView>();
    }

	/// <summary>
	/// OnEnable runs before Start, so the scroll view is looked up here too before it is used.
	/// </summary>
	void OnEnable()
	{
		highScoreSV = GetComponent<VerticalScrollView>();
		_scrollViewOffset = highScoreSV.transform.GetChild(0).GetChild(0);

		if (Facebook.Unity.FB.IsLoggedIn)
		{
			GetFriendsHighscores();
		}
		else
		{
			GetMyHighscore();
		}

	}

	public void GetMyHighscore()
	{
		FBScore score = new FBScore();
		score.username = "MY SCORE";
		score.score = PlayerPrefs.GetInt("DistanceHighScore", 0);
		// A null id marks the local entry, which no Facebook user id matches.
		score.id = null;

		List<FBScore> list = new List<FBScore>();
		list.Add(score);

		UpdateScrollView(list);
	}


	public void GetFriendsHighscores()
	{

        //get a list again because we don't know if the other one is still in the memory
        List<string> perms = new List<string>() { "public_profile", "email", "user_friends" };

        //Only ask for new permissions if we are missing one
        bool doAsk = false;
        if (Facebook.Unity.FB.IsLoggedIn)
        {
            IEnumerable<string> permissions = Facebook.Unity.AccessToken.CurrentAccessToken.Permissions;
            // doAsk ends true only when all three permissions are granted; one missing, for
            // example user_friends, makes it false and leads to a read-permission login before the
            // fetch.
            doAsk = true;

            foreach (string permission in perms)
            {
                bool thereis = false;

                foreach (string grantedPermission in permissions)
                {
                    if (grantedPermission.Equals(permission)) thereis = true;
                }

                if (!thereis)
                {
                    doAsk = false;
                    break;
                }

            }

        }


        if (!doAsk)
        {
            //Else Login in with additional permissions
            Facebook.Unity.FB.LogInWithReadPermissions(perms, delegate (Facebook.Unity.ILoginResult res) {
                //Update the scores
                if (Facebook.Unity.FB.IsLoggedIn)
                {
                    // Scores are fetched only if the login left the user logged in.
                    Facebook.Unity.FB.API("/" + FacebookScore.APP_ID + "/scores", Facebook.Unity.HttpMethod.GET, HighScoreCallback);
                }
            });
        }else
        {
            Facebook.Unity.FB.API("/" + FacebookScore.APP_ID + "/scores", Facebook.Unity.HttpMethod.GET, HighScoreCallback);
        }
	}

	private void HighScoreCallback(Facebook.Unity.IGraphResult result)
	{
		if (result.Error != null)
		{
			print(result.Error);
			return;
		}

		if (result.ResultDictionary != null)
		{
			object data = result.ResultDictionary["data"];
			IList dataList = data as IList;

			List<FBScore> list = new List<FBScore>();

			foreach(IDictionary entry in dataList)
			{
				FBScore score = new FBScore();

				score.score = System.Convert.ToInt32(entry["score"]);

				IDictionary user = entry["user"] as IDictionary;
				score.username = user["name"] as string;
				score.id = user["id"] as string;

                //If that's me, then update the score
                int localHighScore = PlayerPrefs.GetInt("DistanceHighScore", 0);



                // Example: the server shows 120 and the local best is 150, so 150 is submitted and
                // displayed instead.
                if (Facebook.Unity.AccessToken.CurrentAccessToken.UserId == score.id) {
                    
					//just to make sure that this is not accidently depleted
					if (score.score < localHighScore) {
						FacebookScore.SubmitHighScore(localHighScore);
						score.score = localHighScore;
					}
                }

				list.Add(score);
			}

			UpdateScrollView(list);

		}
		else
		{
			Debug.Log("Error while getting the Highscores");
		}
	}

	private void UpdateScrollView(List<FBScore> list)
	{
		// Sorts highest score first, so the rank index+1 follows the sorted order.
		list.Sort((x, y) => y.score - x.score);

		highScoreSV.EmptyScrollView();

		int index = 0;

		foreach (FBScore fbscore in list)
		{
			GameObject highScoreCell = Instantiate(highScoreCellPrefab);

			// Even indexes get the alternate row style; when logged out every row is flagged as
			// the player's own.
			highScoreCell.GetComponent<HighScoreCell>().SetValue(index+1, fbscore.username, fbscore.score.ToString(), index % 2 == 0, Facebook.Unity.FB.IsLoggedIn ? Facebook.Unity.AccessToken.CurrentAccessToken.UserId == fbscore.id : true, fbscore.id);

			highScoreCell.transform.parent = _scrollViewOffset;

            if (ApplicationManager.instance.isIpad)
            {
                // The tablet uses two columns: index 3 sits at x 4.92, y -1.3, and index
                // increments after placing.
                highScoreCell.transform.localPosition = new Vector3(index % 2 * 4.92f, index / 2 * -1.3f);
                index++;
            }else
            {
                highScoreCell.transform.localPosition = new Vector3(0,index++ * -1.3f);
            }
		}

        //Rebuild the "scrollable area"
		highScoreSV.cellSize = 1.3f;
        // Four rows fit without scrolling, so 10 phone cells give (10 - 4) * 1.3 = 7.8. index
        // counts cells; the tablet's two columns hold (index + 1) / 2 rows.
        highScoreSV.maxOffset = ((ApplicationManager.instance.isIpad ? (index + 1) / 2 : index) - 4) * 1.3f;

        // Fewer than four rows give a negative offset, which is clamped to 0 so the list does not
        // scroll.
        if (highScoreSV.maxOffset < 0) highScoreSV.maxOffset = 0;
	}

	/// <summary>
	/// Plain holder for one row's name, Facebook id and score.
	/// </summary>
	private class FBScore
	{
		public string username;
		public string id;
		public int score;
	}
}
