/*
 * Persistent singleton that carries the chosen level and ship across scene loads and reskins the
 * gameplay scene when it arrives. ChooseLevel loads the level and ship prefabs from Resources and
 * records the level. OnLevelWasLoaded then pushes the level's sea, cloud, background, sky, fog,
 * snow and leaves settings into the scene's spawners and swaps the player ship through
 * ReplaceShip. Build index 3 takes a shorter path that fixes the level to Serpent and loads the
 * saved ship itself. Chartboost interstitial caching and Google Analytics logging hang off the
 * same object.
 */
using UnityEngine;
using GoogleAnalytics;
using ChartboostSDK;

public class ApplicationManager : MonoBehaviour {

	public bool isIpad;

	public static ApplicationManager instance;

	public string[] levels;

    public LevelObject SelectedLevelObject;
    public ShipObject SelectedShipObject;

    /// <summary>
    /// True when the stored int is nonzero; a missing key reads as 0, so ads count as not removed.
    /// </summary>
    internal bool AreAdsRemoved {

        get {
            return (PlayerPrefs.GetInt("AreAdsRemoved", 0) == 0) ? false : true;
        }
    }

    internal Level currentLevel;

    /// <summary>
    /// The most recently awakened manager becomes instance and survives scene loads; any earlier
    /// one has its GameObject destroyed.
    /// </summary>
    private void Awake () {

        if (instance != null)
        {
            Destroy(instance.gameObject);
        }


        instance = this;

        DontDestroyOnLoad(gameObject);

	}


    void Start()
    {

		Application.targetFrameRate = 60;


		// Handlers are attached before cacheInterstitial so the cache result reaches them; both
		// only log.
		Chartboost.didCacheInterstitial += DidCacheInterstitial;
		Chartboost.didFailToLoadInterstitial += DidFailToLoadInterstitial;

		Chartboost.cacheInterstitial(CBLocation.GameScreen);
    }
	
	//Called when a new Level is loaded
    void OnLevelWasLoaded(int level)
    {

        // Every load resets the time scale to 1; only build indexes 2 and 3 raise it again to
        // GameManager.inGameTimeScale.
        Time.timeScale = 1;


        //If the level is the actual game level
        if (level == 2)
        {
            // Logs currentLevel as set by ChooseLevel, so ChooseLevel must have run before this
            // scene loads; SelectedLevelObject is likewise read below without a null check.
            LogLevelGA();

            //Faster Game for Level 1
            Time.timeScale = GameManager.inGameTimeScale;


            //Sea Background
            SeaBackgroundSpawner spawnerBack = (SeaBackgroundSpawner) FindObjectOfType(typeof(SeaBackgroundSpawner));
            spawnerBack.seaBackgroundSprite = SelectedLevelObject.seaImage;

			//Cloud Color
			CloudSpawner cloudSpawner = FindObjectOfType(typeof(CloudSpawner)) as CloudSpawner;
			cloudSpawner.cloudColor = SelectedLevelObject.cloudsColor;

            //Close Backgrounds
            CloseBackgroundSpawner closeSpawner = FindObjectOfType(typeof(CloseBackgroundSpawner)) as CloseBackgroundSpawner;
            closeSpawner.backgrounds = SelectedLevelObject.closeBackgrounds;
           

            //Far Backgrounds
            FarBackgroundSpawner farSpawner = FindObjectOfType(typeof(FarBackgroundSpawner)) as FarBackgroundSpawner;
			farSpawner.backgrounds = SelectedLevelObject.farBackgrounds;
           


            //Sky
			GameCamera gameCam = FindObjectOfType(typeof(GameCamera)) as GameCamera;

			//delete current sky object
			if (gameCam.sky)
			{
				// The old sky is removed before the level's own sky prefab is created in its
				// place.
				Destroy(gameCam.sky.gameObject);	
			}

			//instantiate new sky object of the choosen level
			GameObject tempSky = Instantiate(SelectedLevelObject.skyPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			tempSky.transform.parent = gameCam.transform;
			// Parented to the camera at local z 10 so the sky moves with the camera and stays
			// behind it.
			tempSky.transform.localPosition = new Vector3(0, 0, 10f);
			gameCam.sky = tempSky.transform;
            


            //Fog
            FogSpawner fogSpawner = (FogSpawner) FindObjectOfType(typeof(FogSpawner));
            // A null fog image disables the spawner; a non-null one only replaces its sprite and
            // leaves enabled as it was.
            if (SelectedLevelObject.fogImage == null)
            {
                 fogSpawner.enabled = false;
            }else
            {
                fogSpawner.fogSprite = SelectedLevelObject.fogImage;
            }

            //Snow
            SnowSpawner snowSpawner = FindObjectOfType(typeof(SnowSpawner)) as SnowSpawner;
            // Only the presence of snow and leaves matters here; their values are not passed on to
            // the spawners.
            if (SelectedLevelObject.snow == null)
            {
                snowSpawner.enabled = false;
            }
            else {
                snowSpawner.enabled = true;
            }

            LeavesSpawner leavesSpawner = FindObjectOfType(typeof(LeavesSpawner)) as LeavesSpawner;
            if (SelectedLevelObject.leaves == null)
            {
                leavesSpawner.enabled = false;
            }
            else
            {
                leavesSpawner.enabled = true;
            }

            //Switch ShipSprites
            ReplaceShip();


        }


		if(level == 3)
		{
			//Faster Game
			Time.timeScale = GameManager.inGameTimeScale;

			// Set before LogLevelGA so the event reports Serpent rather than whatever ChooseLevel
			// last stored.
			currentLevel = Level.Serpent;

			LogLevelGA();

			string shipString;
			// Falls back to OceanDrake when no ship has been saved; the name must match a prefab
			// under Resources/Ships.
			if (PlayerPrefs.HasKey("ship"))
			{
				shipString = PlayerPrefs.GetString("ship");
			}else
			{
				shipString = Character.OceanDrake.ToString();
			}

			GameObject go = Resources.Load("Ships/" + shipString) as GameObject;
			SelectedShipObject = go.GetComponent<ShipObject>();

			ReplaceShip();
		}
	
		// Runs after every scene load, including those with no reskinning, to drop assets the
		// previous scene left unreferenced.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
    }



    //Lets the user choose which level he wants to play
    public void ChooseLevel(int level)
    {
        // level indexes the levels array, so it must be in range, and the named prefab must exist
        // under Resources/Levels with a LevelObject component.
        GameObject go = Resources.Load("Levels/" + levels[level]) as GameObject;
        SelectedLevelObject = go.GetComponent<LevelObject>();

		GoogleAnalytics.Client.SendScreenHit(levels[level]);


		string shipString;
		if (PlayerPrefs.HasKey("ship"))
		{
			shipString = PlayerPrefs.GetString("ship");
		}else
		{
			shipString = Character.OceanDrake.ToString();
		}

		GameObject goTwo = Resources.Load("Ships/" + shipString) as GameObject;
		SelectedShipObject = goTwo.GetComponent<ShipObject>();

		currentLevel = SelectedLevelObject.levelName;

		Resources.UnloadUnusedAssets();
		System.GC.Collect();

    }



    /// <summary>
    /// Needs a ShipMovement, GameCamera and SnakeEvents in the scene. The new ship takes the old
    /// one's position, parent, seaRotator and shipWheel, and is handed to the ShipCollider, camera
    /// and SnakeEvents before the old ship is destroyed.
    /// </summary>
    private void ReplaceShip()
    {

        //Switch the players ship with the selected one
        ShipMovement shipMov = (ShipMovement)FindObjectOfType(typeof(ShipMovement));
        GameObject tempShip = (GameObject)Instantiate(SelectedShipObject.shipPrefab, shipMov.transform.position, Quaternion.identity);
        ShipCollider shipCollider = shipMov.shipWheel.GetComponent<ShipCollider>();
        shipCollider.shipSprites = tempShip;

        // The ship prefab must have children named Glide and Swoosh.
        shipCollider.glide = tempShip.transform.FindChild("Glide").gameObject;
        shipCollider.swoosh = tempShip.transform.FindChild("Swoosh").gameObject;
        

        tempShip.transform.parent = shipMov.transform.parent;

        tempShip.GetComponent<ShipMovement>().seaRotator = shipMov.seaRotator;
        tempShip.GetComponent<ShipMovement>().shipWheel = shipMov.shipWheel;

        GameCamera cam = FindObjectOfType(typeof(GameCamera)) as GameCamera;

        cam.shipSprites = tempShip;



        //second ship for level 4 (sea serpents)
        SnakeEvents snakeEvents = FindObjectOfType(typeof(SnakeEvents)) as SnakeEvents;

		snakeEvents.shipSprites = tempShip;

        Transform shipForSnake = snakeEvents.transform.FindChild("ShipSpritesForSnake");
        // The placeholder is a child with the same name as its parent; the snake ship takes its
        // position and parent slot, then the placeholder is destroyed.
        Transform placeholder = shipForSnake.FindChild("ShipSpritesForSnake");
        GameObject tempSnakeShip = (GameObject)Instantiate(SelectedShipObject.shipForSnakesPrefab, placeholder.position, Quaternion.identity);
        tempSnakeShip.transform.parent = shipForSnake;

        Destroy(placeholder.gameObject);

        Destroy(shipMov.gameObject);
    }

    private void LogLevelGA()
    {
		// The event label is the currentLevel enum name.
		GoogleAnalytics.Client.SendEventHit("Level", "Level Selected", currentLevel.ToString(), -1, false);
    }

	void DidCacheInterstitial(CBLocation location) {
		// Interstitial was successfully retrieved and is now cached.
		Debug.Log("CB DEBUG: DidCacheInterstitial - Ad cached!");
	}

	void DidFailToLoadInterstitial(CBLocation location, CBImpressionError error) {
		Debug.Log("CB DEBUG: " + error);
	}
}
