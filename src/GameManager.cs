/*
 * Runs one play session through a shared GameManager instance whose internal counters and flags
 * other gameplay code updates. Each frame it tracks the ship's X position and writes any new best
 * single-run mug or keg count to PlayerPrefs. The first time isGameOver becomes true, LogEndGame
 * measures the distance from the start X recorded in Start. It then reports the high score,
 * leaderboard, achievements and analytics, and finishes with SaveStats adding the run to the
 * lifetime totals. Pausing works through Time.timeScale, and LateUpdate completes the unpause and
 * tutorial-close transitions.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Facebook.Unity;


public class GameManager : MonoBehaviour {

    public static GameManager instance;
    private const string MUGS_KEY = "total_mugs_collected" ;
    private const string KEGS_KEY = "total_kegs_collected";
    /// <summary>
    /// Time scale used while playing. Unpausing restores it, and LateUpdate treats an exact match
    /// as the sign that play has resumed.
    /// </summary>
    internal const float inGameTimeScale = 1.15f;

    public GameObject shipWheel;
    public GameObject pauseButton;
    public GameObject tutorial;
    public GameObject gameScreen;
    public GameObject gameStartMessage;
    public SpriteRenderer gameStartMessageTitleSpriteRenderer;
    public Sprite gameStartMessageSpecialShipTitle;

    public TextMesh requirement1;
    public TextMesh requirement2;
    public TextMesh requirement3;

    private bool _gameOver;
    /// <summary>
    /// LogEndGame runs only on the false-to-true transition, so setting true again while already
    /// over never reports the run twice; setting false rearms it.
    /// </summary>
    internal bool isGameOver {
        get {
            return _gameOver;
        }
        set {
            if (value && !_gameOver)
            {
                LogEndGame();
            }
            _gameOver = value;
        }
    }

    public float snakeShipMaxDistance = 400f;
    public float minimumVelocityMagnitudeForEscape = 20f;

    internal bool closeTutorial = false;
    internal bool isTutorialClosed = true;
    internal bool wasLastHitSwoosh;
    internal bool hasKegBeenPickedUp;
    internal float shipLastHitX;
    internal float shipCurrentX;
    internal bool hasSnakeCaughtUp;
    internal int mugCounter;
    internal int kegCounter;
    internal int distanceCounter;
    internal int pointCounter;
    public int totalSwooshes = 0;

    int swooshesInRow;
    /// <summary>
    /// Achievements fire only when the assigned value equals exactly 5, 10 or 15, so the counter
    /// must rise one step at a time; a jump from 4 to 6 reports nothing.
    /// </summary>
    public int SwooshesInRow
    {
        get
        {
            return swooshesInRow;
        }
        set
        {
            if (value == 5)
            {                
                AchievementsManager.ReportAchievement(AchievementsManager.ACH_Wave_Catcher1, 100f);
            }
            if (value == 10)
            {                
                AchievementsManager.ReportAchievement(AchievementsManager.ACH_Wave_Catcher2, 100f);
            }
            if (value == 15)
            {
                AchievementsManager.ReportAchievement(AchievementsManager.ACH_Wave_Catcher3, 100f);
            }
            swooshesInRow = value;
        }
    }

    int _cloudTouches;
    public int CloudTouches
    {
        get
        {
            return _cloudTouches;
        }
        set
        {
            _cloudTouches = value;
        }
    }

    internal GameObject activeGameStartMessage;

    bool _paused;
    /// <summary>
    /// Pausing sets time scale to zero and the flag together. Unpausing only restores
    /// inGameTimeScale, and _paused is cleared later in LateUpdate when it sees that scale.
    /// </summary>
    internal bool IsPaused
    {
        get
        {
            return _paused;
        }
        set
        {
            if (value)
            {             
                Time.timeScale = 0f;
                _paused = true;
            }
            else
            {
                Time.timeScale = GameManager.inGameTimeScale;
            }
        }
    }

    ButtonTouchHandler _buttonTouchHandler;

    int _currentMugsInOneRun;
    int _currentKegsInOneRun;
    ApplicationManager _appManager;
    float _shipStartPosition;
  
	void Awake ()
    {
        // The first GameManager to wake becomes the shared instance; any later one destroys its
        // own GameObject.
        if (instance == null)
            instance = this;
        else
            Destroy(gameObject);
        // The tutorial replaces the game screen unless the stored tutorial preference equals
        // TutorialState.Seen; gameScreen must be assigned whenever tutorial is.
        if(tutorial!=null && !PlayerPrefs.GetString(GamePrefs.Tutorial.ToString()).Equals(TutorialState.Seen.ToString()))
        {                      
            isTutorialClosed = false;
            tutorial.SetActive(true);
            gameScreen.SetActive(false);
        }
        wasLastHitSwoosh = false;
        hasKegBeenPickedUp = false;
        shipLastHitX = 0;
    }

    void Start()
    {
        _buttonTouchHandler = GetComponent<ButtonTouchHandler>();
        _appManager = GameObject.Find("Application Manager").GetComponent<ApplicationManager>();
        // Start X is captured once, and LogEndGame measures run distance from it.
        _shipStartPosition = shipWheel.transform.position.x;
         
        SetGameStartMessage();
    }
	
	void Update ()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape is routed through the same touch handler as a tap on the pause button, using
            // the handler's UI camera to turn the button's world position into screen space.
            _buttonTouchHandler.HandleTouch(TouchPhase.Began, _buttonTouchHandler.uiCamera.WorldToScreenPoint(pauseButton.transform.position), 0);
        }
        shipCurrentX = shipWheel.transform.position.x;

        // Best single-run counts are re-read every frame; a key never written counts as zero.
        _currentMugsInOneRun = PlayerPrefs.HasKey(UnlockingRequirement.MugsSingleRun.ToString()) ? PlayerPrefs.GetInt(UnlockingRequirement.MugsSingleRun.ToString()) : 0;
        _currentKegsInOneRun = PlayerPrefs.HasKey(UnlockingRequirement.KegsSingleRun.ToString()) ? PlayerPrefs.GetInt(UnlockingRequirement.KegsSingleRun.ToString()) : 0;
        
        // Only a strictly higher count is written: with 12 stored and mugCounter at 13 the record
        // becomes 13, while 12 leaves it alone.
        if(mugCounter > _currentMugsInOneRun)
            PlayerPrefs.SetInt(UnlockingRequirement.MugsSingleRun.ToString(), mugCounter);

        if (kegCounter > _currentKegsInOneRun)
            PlayerPrefs.SetInt(UnlockingRequirement.KegsSingleRun.ToString(), kegCounter);
    }

    void LateUpdate()
    {
        // The IsPaused setter leaves _paused true on unpause; it is cleared here once time scale
        // equals inGameTimeScale exactly.
        if (Time.timeScale == inGameTimeScale)
           _paused = false;
        // closeTutorial is a request, and isTutorialClosed follows it at the end of the frame
        // after every Update has run.
        if (closeTutorial)
            isTutorialClosed = true;
    }

    /// <summary>
    /// Called only from the isGameOver setter. Reports the run to the high score, achievements,
    /// leaderboard and analytics, then hands off to SaveStats.
    /// </summary>
    void LogEndGame()
    {
        // Distance is the X travelled since Start, truncated toward zero. Starting at 10.5 and
        // ending at 1234.9 gives 1224, and moving left gives a negative value.
        int distance = (int)(shipWheel.transform.position.x - _shipStartPosition);

        // A missing high score reads as 0. Facebook submission happens only when a new record is
        // set and the user is logged in.
        int highscore = PlayerPrefs.GetInt("DistanceHighScore");
       
        if(distance > highscore)
        {
            PlayerPrefs.SetInt("DistanceHighScore", distance);
            
            if(FB.IsLoggedIn)
            {
                FacebookScore.SubmitHighScore(distance);
            }
        }

        // Distances from 1000 to 4999 earn no distance achievement. From 5000 up the tiers nest,
        // so 12000 reports the 5000 and 10000 achievements.
        if(distance < 1000)
        {
            AchievementsManager.ReportAchievement(AchievementsManager.ACH_No_Wind_Today, 100f);
        }
        else if (distance >= 5000)
        {
            AchievementsManager.ReportAchievement(AchievementsManager.ACH_Far_Away_From_Home_5000, 100f);
            if (distance >= 10000)
            {
                AchievementsManager.ReportAchievement(AchievementsManager.ACH_Far_Away_From_Home_10000, 100f);
                if (distance >= 15000)
                {
                    AchievementsManager.ReportAchievement(AchievementsManager.ACH_Far_Away_From_Home_15000, 100f);
                    if (distance >= 25000)
                    {
                        AchievementsManager.ReportAchievement(AchievementsManager.ACH_Edge_Of_The_World, 100f);
                    }
                }
            }
        }

        if (totalSwooshes == 0)
        {           
            AchievementsManager.ReportAchievement(AchievementsManager.ACH_Just_Browsing, 100f);
        }
        
        
        // Submission is asynchronous; the callback only logs the outcome.
        UnityEngine.Social.ReportScore(distance, UnitySocialManager.LeaderboardID, (bool result) => {
            if (result)
            {
                Debug.Log("Score reported successfully.");
            }
            else
            {
                Debug.Log("Score reporting error.");
            }
        });

        GoogleAnalytics.Client.SendEventHit("Level Completed", "Kegs Collected", string.Empty, kegCounter, false);
        GoogleAnalytics.Client.SendEventHit("Level Completed", "Mugs Collected", string.Empty, mugCounter, false);
        GoogleAnalytics.Client.SendEventHit("Level Completed", "Distance Traveled", string.Empty, distance, false);

        string distanceString;
        // Integer division floors to whole thousands, so 4321 gives "4000+" and exactly 9000 gives
        // "9000+" from the else branch. Anything under 2000, including negatives, is "2000-".
        if (distance < 2000)
        {
            distanceString = "2000-";
        }
        else if (distance > 9000)
        {
            distanceString = "9000+";
        } else
        {
            distanceString = distance / 1000 + "000+";
        }

        string kegString;
        if (kegCounter > 8)
        {
            kegString = "8+";
        } else
        {
            kegString = kegCounter.ToString();
        }

        string mugString;
        if (mugCounter > 40)
        {
            mugString = "40+";
        } else
        {
            // Mugs are floored to a multiple of five: 23 gives "20+", and exactly 40 gives "40+"
            // from this branch.
            mugString = (mugCounter / 5) *5 + "+";
        }

        GoogleAnalytics.Client.SendEventHit("Level Distribution", "Kegs Collected", kegString, -1, false);
        GoogleAnalytics.Client.SendEventHit("Level Distribution", "Mugs Collected", mugString, -1, false);
        GoogleAnalytics.Client.SendEventHit("Level Distribution", "Distance Traveled", distanceString, -1, false);





        SaveStats();
    }

    /// <summary>
    /// Adds this run to the per-level play count and the lifetime mug and keg totals, then reports
    /// achievement progress from the updated totals.
    /// </summary>
    void SaveStats()
    {
        string keyForLevel = "times_played" + ApplicationManager.instance.currentLevel.ToString();
        int mugsSoFar = PlayerPrefs.GetInt(MUGS_KEY, 0);
        int kegsSoFar = PlayerPrefs.GetInt(KEGS_KEY, 0);
        int timesPlayed = PlayerPrefs.GetInt(keyForLevel, 0);
        // Pre-increment stores and tests the new count, so the 26th play of a level is the first
        // to pass the greater-than-25 check.
        PlayerPrefs.SetInt(keyForLevel, ++timesPlayed);
        // The compound assignment also updates the local, so the checks below see totals that
        // include this run.
        PlayerPrefs.SetInt(MUGS_KEY, mugsSoFar += mugCounter);
        PlayerPrefs.SetInt(KEGS_KEY, kegsSoFar += kegCounter);
        if(timesPlayed > 25)
        {
            AchievementsManager.ReportAchievement(AchievementsManager.ACH_Feels_Like_Home, 100f);
        }

        // Every tier already passed is reported at 100, and the next tier gets a percentage. With
        // 150 kegs, tier 1 is complete and tier 2 gets 150/200*100 = 75.
        if (kegsSoFar > 100)
        {
            AchievementsManager.ReportAchievement(AchievementsManager.ACH_Keg_Monger1, 100f);
            if (kegsSoFar > 200)
            {
                AchievementsManager.ReportAchievement(AchievementsManager.ACH_Keg_Monger2, 100f);
                if (kegsSoFar > 500)
                {
                    AchievementsManager.ReportAchievement(AchievementsManager.ACH_Keg_Monger3, 100f);
                    if (kegsSoFar > 1000)
                    {
                        AchievementsManager.ReportAchievement(AchievementsManager.ACH_Keg_Monger4, 100f);
                    }
                    else
                    {
                        AchievementsManager.ReportAchievement(AchievementsManager.ACH_Keg_Monger4, kegsSoFar / 1000f * 100f);
                    }
                }
                else
                {
                    AchievementsManager.ReportAchievement(AchievementsManager.ACH_Keg_Monger3, kegsSoFar / 500f * 100f);
                }
            }
            else
            {
                AchievementsManager.ReportAchievement(AchievementsManager.ACH_Keg_Monger2, kegsSoFar / 200f * 100f);
            }
        }
        else
        {
            AchievementsManager.ReportAchievement(AchievementsManager.ACH_Keg_Monger1, kegsSoFar / 100f * 100f);
        }
        // Mug tiers follow the same pattern at 1000, 2000, 5000 and 10000: 3000 mugs completes
        // tiers 1 and 2 and reports tier 3 at 60.
        if (mugsSoFar > 1000)
        {
            AchievementsManager.ReportAchievement(AchievementsManager.ACH_Mug_Monger1, 100f);
            if (mugsSoFar > 2000)
            {
                AchievementsManager.ReportAchievement(AchievementsManager.ACH_Mug_Monger2, 100f);
                if (mugsSoFar > 5000)
                {
                    AchievementsManager.ReportAchievement(AchievementsManager.ACH_Mug_Monger3, 100f);
                    if (mugsSoFar > 10000)
                    {
                        AchievementsManager.ReportAchievement(AchievementsManager.ACH_Mug_Monger4, 100f);
                    }
                    else
                    {
                        AchievementsManager.ReportAchievement(AchievementsManager.ACH_Mug_Monger4, mugsSoFar / 10000f * 100f);
                    }
                }
                else
                {
                    AchievementsManager.ReportAchievement(AchievementsManager.ACH_Mug_Monger3, mugsSoFar / 5000f * 100f);
                }
            }
            else
            {
                AchievementsManager.ReportAchievement(AchievementsManager.ACH_Mug_Monger2, mugsSoFar / 2000f * 100f);
            }
        }
        else
        {
            AchievementsManager.ReportAchievement(AchievementsManager.ACH_Mug_Monger1, mugsSoFar / 1000f * 100f);
        }

    }

    void SetGameStartMessage()
    {
        // gameStartMessage must have at least one child; only the first is shown and kept in
        // activeGameStartMessage.
        activeGameStartMessage = gameStartMessage.transform.GetChild(0).gameObject;
        activeGameStartMessage.SetActive(true);
    }

    /// <summary>
    /// requirements must always contain Distance. When it has MugsTotal it must also have
    /// KegsTotal, and it shows lifetime progress. Otherwise it must have MugsSingleRun and
    /// KegsSingleRun. A missing key throws KeyNotFoundException.
    /// </summary>
    void SetRequirementsText(Dictionary<UnlockingRequirement, int> requirements)
    {
        requirement1.text = "Travel " + requirements[UnlockingRequirement.Distance] + " meters";
       
        // These lifetime counts come from the UnlockingRequirement keys, not from the MUGS_KEY and
        // KEGS_KEY totals that SaveStats writes.
        int mugsOverallCollected = PlayerPrefs.HasKey(UnlockingRequirement.MugsTotal.ToString()) ? PlayerPrefs.GetInt(UnlockingRequirement.MugsTotal.ToString()) : 0;
        int kegsOverallCollected = PlayerPrefs.HasKey(UnlockingRequirement.KegsTotal.ToString()) ? PlayerPrefs.GetInt(UnlockingRequirement.KegsTotal.ToString()) : 0;

        if (requirements.ContainsKey(UnlockingRequirement.MugsTotal))
        {
            requirement2.text = "Smash " + requirements[UnlockingRequirement.KegsTotal] + " thunder kegs (" + kegsOverallCollected + " smashed)";
            requirement3.text = "Collect " + requirements[UnlockingRequirement.MugsTotal] + " mugs of mead (" + mugsOverallCollected + " collected)";
        }
        else
        {
            requirement2.text = "Smash " + requirements[UnlockingRequirement.KegsSingleRun] + " thunder kegs in a single run";
            requirement3.text = "Collect " + requirements[UnlockingRequirement.MugsSingleRun] + " mugs of mead in a single run";
        }       
    }
}
