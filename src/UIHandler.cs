using UnityEngine;
using System.Diagnostics;
using UnityEngine.UI;

/// <summary>
/// Keeps the HUD in step with the run each frame: places the ship indicator by the ship–snake gap,
/// shows distance, time and counters, and records the distance unlock once it is met.
/// </summary>
public class UIHandler : MonoBehaviour
{

    public GameObject shipWheel;
    public GameObject snakeContainer;
    public Camera uiCamera;
    public GameObject pauseButton;
    public GameObject snakeButton;
    public GameObject shipButton;
    public TextMesh distanceCounter;
    public TextMesh kegCounterTextMesh;
    public TextMesh beerMugCounterTextMesh;
    public int fontScalingFactor = 25;  // This seems needlessly public in implementation.

    // Text showing the elapsed run time.
    public TextMesh timerText;

    // Proportion between the indicator buttons' distance and the
    // actual ship/snake distance, shared globally.
    internal static float distanceProportion;

    // Declare private initial position variables from GameObject transforms
    private Vector3 _pauseButtonPosition, _snakeButtonInitialPosition, _shipButtonInitialPosition,
        _distanceCounterPosition, _kegCounterPosition, _beerMugCounterPosition;

    // Get snake ahead of ship
    private float _snakeButtonPositionX, _shipButtonPositionX, _snakeShipDistanceX,
    _minimumDistanceForIndicator, _maximumIndicatorDistance, _snakeShipButtonsDistanceX,
        _shipStartPosition, _snakeShipButtonsMaxDistance;

    // For scaling purposes, gets unmentioned snake button's renderer
    private SpriteRenderer _snakeButtonSpriteRenderer;


    // Is distance reached?
    private bool _distanceReached, _distanceRequirementFulfilled;

    // Timer for time-trial tracking
    internal static Stopwatch timer;

    // Has the timer been started?
    private bool timerStarted;


    /// <summary>
    /// SetElementsPosition must run first, because the button x values read below come from the
    /// positions it sets.
    /// </summary>
    void Start()
    {

        // Initialize poze:
	    SetElementsPosition();
	
        // Get initial snakeButton's x position and ship-wheel position:
        _snakeButtonPositionX = snakeButton.transform.position.x;
        _shipButtonPositionX = shipButton.transform.position.x;

        // Get the current x-position difference between ship and snake-head
        _snakeShipDistanceX = shipWheel.transform.position.x - snakeContainer.transform.position.x - 35f;

        // Get the distanceX between the buttons
        _snakeShipButtonsDistanceX = shipButton.transform.position.x - snakeButton.transform.position.x;

        // Get max distance between buttons
        _snakeShipButtonsMaxDistance = uiCamera.ViewportToWorldPoint(new Vector3(.6f, .12f)).x - snakeButton.transform.position.x;

        // Fetch the minimum distance to show indicator again
        _minimumDistanceForIndicator = GameManager.instance.snakeShipMaxDistance;

        // Worked example: a 4-unit button range over a snakeShipMaxDistance of 40 gives
        // distanceProportion 0.1, so a 20-unit gap puts the ship button 2 units right of the snake
        // button.
        // Divide maximum distance by max-estimated distance to get proportion.
        distanceProportion = _snakeShipButtonsMaxDistance / GameManager.instance.snakeShipMaxDistance;

        // Get maximum distance of indicators:
        _maximumIndicatorDistance = _snakeShipButtonsMaxDistance;

        // Get starting position for ship-wheel
        _shipStartPosition = shipWheel.transform.position.x;

        // Fetch snake-button's renderer;
        _snakeButtonSpriteRenderer = snakeButton.GetComponent<SpriteRenderer>();

        // Create timer stopwatch:
        timer = new Stopwatch();
        // Distance hasn't been reached yet.
        _distanceReached = false;

        // Distance requirement hasn't been fulfilled yet.
        _distanceRequirementFulfilled = false;

    }

    /// <summary>
    /// SetDistance runs before the unlock checks because they read GameManager.distanceCounter,
    /// which it writes this frame.
    /// </summary>
    void Update()
    {
        // Set shipButton position based on snakeButton's, accordingly.
        SetShipButtonPosition();

        // Update timer text
        timerText.text = timer.Elapsed.ToString();

        // Start the timer if the ship has been kicked off:
        if( LevelBeginning.wasShipKickedOff && !timerStarted ){
            // The stopwatch is started once per run and never stopped or reset here. The timer
            // text shows zero until kick-off.
            timer.Start();
            timerStarted = true;
        }

        // Do distance stuff
        SetDistance();


        // Do counter stuff
        SetCollectedKegs();
        SetCollectedBeerMugs();

        // The flags are reset only in Start, so the save and FulfillRequirement each happen at
        // most once per run, on the first frame the distance meets the requirement.
        // If the distance hasn't been reached yet, and has now been:
        if ( !_distanceReached && GameManager.instance.distanceCounter >= UnlockingManager.instance.currentRequirements[UnlockingRequirement.Distance] )
        {
            // Save the distance:
            PlayerPrefs.SetInt( UnlockingRequirement.Distance.ToString(), GameManager.instance.distanceCounter );

            // Distance has been reached:
            _distanceReached = true;
        }

        // If the requirement hasn't been fulfilled yet, and has now been:
        if( !_distanceRequirementFulfilled && GameManager.instance.distanceCounter >= UnlockingManager.instance.currentRequirements[UnlockingRequirement.Distance] )
        {
            // Fulfill requirement with the Unlocking Manager
            UnlockingManager.instance.FulfillRequirement( UnlockingRequirement.Distance );

            // Requirement has been fulfilled.
            _distanceRequirementFulfilled = true;
        }
    }


    /// <summary>
    /// Viewport coordinates run 0–1 across the screen, so the HUD follows any aspect ratio. z = 1
    /// is the distance in front of uiCamera. The keg and mug counters move their parent, so the
    /// icon and text stay together.
    /// </summary>
    void SetElementsPosition () {
        // Move objects and camera accordingly:

        // Pause button:
        _pauseButtonPosition = uiCamera.ViewportToWorldPoint( new Vector3( 0.93f, 0.08f, 1.0f) );

        // Snake button:
        _snakeButtonInitialPosition = uiCamera.ViewportToWorldPoint(new Vector3(0f, .08f, 1.0f));
	
        // Ship button:
        _shipButtonInitialPosition = uiCamera.ViewportToWorldPoint(new Vector3(0.1f, 0.06f, 1.0f));

        // Distance text:
        _distanceCounterPosition = uiCamera.ViewportToWorldPoint( new Vector3(0.98f, 0.9f, 1.0f ) );

        // Keg Counter text:
        _kegCounterPosition = uiCamera.ViewportToWorldPoint(new Vector3(0.85f, 0.9f, 1.0f));

        // Beer mug Counter text:
        _beerMugCounterPosition = uiCamera.ViewportToWorldPoint( new Vector3( 0.72f, 0.9f, 1.0f ) );

        // Align the pause button to the initial pause button position
        pauseButton.transform.position = _pauseButtonPosition;

        // Align snake-button to its initial position
        snakeButton.transform.position = _snakeButtonInitialPosition;

        // Align ship-wheel button to the ship-wheel initial position
        shipButton.transform.position = _shipButtonInitialPosition;

        // Align distance text to its position
        distanceCounter.transform.position = _distanceCounterPosition;

        // Align keg counter next to its icon
        kegCounterTextMesh.transform.parent.position = _kegCounterPosition;

        // Align beer mug counter next to its icon
        beerMugCounterTextMesh.transform.parent.position = _beerMugCounterPosition;
    }


    /// <summary>
    /// When the gap exceeds _minimumDistanceForIndicator, the button keeps its last position. A
    /// negative gap puts it left of the snake button. The 35f subtraction must match the one in
    /// Start.
    /// </summary>
    void SetShipButtonPosition () {

        // Get the current x-position difference between ship and snake-head
        _snakeShipDistanceX = shipWheel.transform.position.x - snakeContainer.transform.position.x - 35f;

        // If the distanceX is higher than the minimum distance required to show the indicator
        // ...don't show the indicator
        if (_snakeShipDistanceX > _minimumDistanceForIndicator)
            return;

        // Get the distanceX between the buttons
        _snakeShipButtonsDistanceX = _snakeShipDistanceX * distanceProportion;

        //If the game-object is still starting off, or it's within touching distance
        if (_snakeShipDistanceX == 0)
        {
            // Just sit in the snake button
            _shipButtonPositionX = _snakeButtonPositionX;
        }

        // Else, if the arrow has reached the maximum distance
        else if ( _snakeShipButtonsDistanceX > _maximumIndicatorDistance )
        {
            // Set ship-button x value to max-indicator-distance
            _shipButtonPositionX = uiCamera.ViewportToWorldPoint( new Vector3( 0.6f, 0.12f ) ).x;
        }
        // Else, if the distance between snake and ship is within the max, and initial start:
        else if (_snakeShipButtonsDistanceX <= _maximumIndicatorDistance)
        {
            // Set ship-button x value to snake button's x-value + distanceX
            _shipButtonPositionX = _snakeButtonPositionX + _snakeShipButtonsDistanceX;
        }

        // Apply transform changes based on x:
        shipButton.transform.position = new Vector3(_shipButtonPositionX, shipButton.transform.position.y) + new Vector3(_snakeButtonSpriteRenderer.bounds.size.x, 0f, 0f);

    }

    /// <summary>
    /// The cast truncates toward zero, so 12.9 units shows 12. Being left of the start gives a
    /// negative value.
    /// </summary>
    void SetDistance()
    {
        // Distance = currentX - initialX:
        int distance = (int )( shipWheel.transform.position.x - _shipStartPosition );


        // Update distance counter:
        distanceCounter.text = distance.ToString();


        // Update the game manager!
        GameManager.instance.distanceCounter = distance;

    }


    void SetCollectedKegs () {

        // The current keg counter
        kegCounterTextMesh.text = GameManager.instance.kegCounter.ToString();
           
    }

    void SetCollectedBeerMugs () {
        // The current beer mug counter
        beerMugCounterTextMesh.text = GameManager.instance.mugCounter.ToString();
    }

}
