/*
 * Picks a layout by camera aspect: below 1.49, such as 4:3 (1.33), it shows iPadSprite and loads
 * scene 5 asynchronously; wider, such as 16:9 (1.78), loads scene 4.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class AspectRatioSceneScript : MonoBehaviour {

    private const float aspectRatioForIpad = 1.49f;

    private const string gameID = "YOUR_GAME_ID";

    public Sprite iPadSprite;

	void Awake () {


        if (Camera.main.aspect < aspectRatioForIpad)
        {
            //iPad Layout
            gameObject.GetComponent<SpriteRenderer>().sprite = iPadSprite;


        }


    }

	private void Start()
	{
        if (Camera.main.aspect < aspectRatioForIpad)
        {
            SceneManager.LoadSceneAsync(5);
        }else
        {
            SceneManager.LoadSceneAsync(4);
        }

    }
}
