/*
 * Drives the chasing serpent. StartChasing runs a coroutine that ramps a target velocity up to
 * maximumSpeed. Update applies that velocity to the snake's Rigidbody2D, throttles it after a
 * swoosh hit or keg pickup, eases the snake's height toward the ship and sets growl volume by
 * distance. Once the snake passes a point near the ship, it turns kinematic and lerps into place
 * to play "devour". AttemptInterruptDevour resets that state and can award an achievement five
 * seconds later.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SnakeScript : MonoBehaviour
{
    public Transform ship;
    public GameObject shipWheel;
    public GameObject snakeButton;
    public GameObject shipButton;
    internal bool hasSnakeStartedMoving = false;
    private Rigidbody2D _snakeRigidBody;
    private Animator _snakeAnimator;
    private Rigidbody2D _shipWheelRigidBody;

    /// <summary>
    /// The target velocity, written by SnakeLogic and read by Update; it stays zero until
    /// StartChasing is called.
    /// </summary>
    public Vector3 _snakeVelocity;
    public float maximumSpeed;
    public float timeToPauseAcceleration;
    public float timeToAchieveHalfSpeed;
    public float timeToAchieveMaxSpeed;
    private float _shipSnakeDistanceX;

    private AudioSource _snakeAudioSource;
    private SnakeAudio _snakeAudioScript;
    public float distanceForGrowl = 150;
    public GameObject swooshMessage;

    private bool caughtUp;
    private bool devourStarted;
    internal bool hasDevoured = false;
    /// <summary>
    /// Where the snake sits relative to the ship while devouring: 35 units behind and 0.1 below.
    /// </summary>
    private Vector3 _deltaPositionAtDevour = new Vector3(-35f, -0.1f);
    /// <summary>
    /// Progress of the devour lerp; it rises by 0.02 each frame, is clamped at 1 and is reset by
    /// AttemptInterruptDevour.
    /// </summary>
    private float lerpStep;
    private float slowDown;

    private void OnEnable()
    {
        _snakeRigidBody = GetComponent<Rigidbody2D>();
        _shipWheelRigidBody = shipWheel.GetComponent<Rigidbody2D>();
        _snakeAnimator = transform.GetChild(0).GetComponent<Animator>();
    }

    private void Start()
    {
        _snakeAudioSource = GetComponent<AudioSource>();
        _snakeAudioScript = GetComponent<SnakeAudio>();
    }

    private void Update()
    {
        // This value is positive while the snake is behind the ship wheel.
        _shipSnakeDistanceX = shipWheel.transform.position.x - transform.position.x;
        if (!caughtUp)
        {
            if (LevelBeginning.wasShipKickedOff && LevelBeginning.hasInitialStrikeFinished)
            {
                // Because && binds tighter than ||, the growl starts when no clip is set, or when
                // a different clip is set and nothing is playing.
                if (_snakeAudioSource.clip == null || _snakeAudioSource.clip.name != "serpent_growl" && !_snakeAudioSource.isPlaying)
                {
                    _snakeAudioScript.PlayGrowl();
                }
                // Volume falls linearly with distance: at the default 150, distance 0 gives 1, 75
                // gives 0.5, and 150 or more gives 0 or below.
                _snakeAudioSource.volume = 1 - _shipSnakeDistanceX / distanceForGrowl;
            }
            if (hasSnakeStartedMoving)
            {
                // Throttling applies only while the snake's target speed is above the wheel's
                // horizontal speed.
                if (_snakeVelocity.x > _shipWheelRigidBody.velocity.x)
                {
                    if (GameManager.instance.wasLastHitSwoosh || GameManager.instance.hasKegBeenPickedUp)
                    {
                        // For a fast escape within 500 units, the factor rises from 0.8 at
                        // distance 0 to 1.0 at 500. For example, 250 gives 0.8 + 0.5 × 0.2 = 0.9
                        // of the wheel's x speed.
                        if (_shipWheelRigidBody.velocity.magnitude > GameManager.instance.minimumVelocityMagnitudeForEscape && _shipSnakeDistanceX < 500)
                        {
                            slowDown = 0.8f + _shipSnakeDistanceX / 500 * 0.2f;
                        }
                        else
                        {
                            slowDown = 1;
                        }
                        _snakeRigidBody.velocity = new Vector3(_shipWheelRigidBody.velocity.x * slowDown, 0);
                    }
                    else
                    {
                        _snakeRigidBody.velocity = _snakeVelocity;
                    }
                }
                else _snakeRigidBody.velocity = _snakeVelocity;
            }
            else _snakeRigidBody.velocity = _snakeVelocity;

            // Counts as caught up once the snake's x passes the ship's x − 35 + 0.3, which is ship
            // x − 34.7.
            if (transform.position.x > ship.transform.position.x + _deltaPositionAtDevour.x + 0.3f)
            {
                caughtUp = true;
                _snakeRigidBody.isKinematic = true;
            }

            // The target height is the wheel's y, but never more than 15 above the level's current
            // lowest point.
            float goalY = Mathf.Min(shipWheel.transform.position.y, LevelSpawner.instance.currentlyLowestY + 15);
            float currentY = transform.position.y;
            // Moves 2% of the remaining height gap each frame, so the approach is smooth and
            // depends on frame rate.
            transform.position = new Vector3(transform.position.x, currentY + (goalY - currentY) * 0.02f);
        }
        else if (!hasDevoured)
        {
            // This flag is set on every frame of the devour approach, not only once.
            GameManager.instance.hasSnakeCaughtUp = true;
            transform.position = Vector3.Lerp(transform.position, ship.transform.position + _deltaPositionAtDevour, lerpStep);
            // Until the devour starts, height is capped at lowest y + 15, overriding the lerp's y.
            if (!devourStarted && transform.position.y > LevelSpawner.instance.currentlyLowestY + 15)
            {
                transform.position = new Vector3(transform.position.x, LevelSpawner.instance.currentlyLowestY + 15);
            }
            else if (lerpStep > 0.95f && !devourStarted)
            {
                // The devour starts once lerpStep passes 0.95, about 48 frames after catching up
                // at 0.02 per frame.
                _snakeAnimator.SetTrigger("devour");
                _snakeAnimator.ResetTrigger("devourInterrupt");
                devourStarted = true;
            }
            lerpStep = lerpStep + 0.02f > 1 ? 1 : lerpStep + 0.02f;
        }

    }

    public void AttemptInterruptDevour()
    {

        // After game over this call does nothing, so a devour in progress stays as it is.
        if (!GameManager.instance.isGameOver)
        {
            if (caughtUp)
            {
                // Only an actual catch schedules the close-call check; the reset below runs either
                // way.
                Invoke("CheckIfHasEscapedTheSnake", 5);
            }
            _snakeAnimator.SetTrigger("devourInterrupt");
            GameManager.instance.hasSnakeCaughtUp = false;
            _snakeRigidBody.isKinematic = false;
            caughtUp = false;
            devourStarted = false;
            lerpStep = 0;
        }
    }

    private void CheckIfHasEscapedTheSnake()
    {
        // The achievement needs the snake still not caught up and more than 10 units behind, using
        // the distance from the last Update.
        if (!caughtUp && _shipSnakeDistanceX > 10)
        {
            AchievementsManager.ReportAchievement(AchievementsManager.ACH_Close_Call, 100.0f);
        }
    }

    public void StartChasing()
    {
        StartCoroutine(SnakeLogic());
    }

    IEnumerator SnakeLogic()
    {
        hasSnakeStartedMoving = true;
        // The first phase takes 50 steps from halfSpeed/50 up to halfSpeed over
        // timeToAchieveHalfSpeed. For example, maximumSpeed 20 gives 0.2, 0.4 … 10.
        float halfSpeed = maximumSpeed / 2;
        for (int i = 0; i < 50; i++)
        {
            // After game over, each remaining step passes at once with no wait and the velocity
            // unchanged.
            if (!GameManager.instance.isGameOver)
            {
                _snakeVelocity = new Vector3(halfSpeed * (i + 1) / 50, 0);
                yield return new WaitForSeconds(this.timeToAchieveHalfSpeed / 50);
            }
        }
        
        // The second phase's duration is what is left of timeToAchieveMaxSpeed after the first
        // phase and the pause.
        float time = this.timeToAchieveMaxSpeed - this.timeToAchieveHalfSpeed - this.timeToPauseAcceleration;
        yield return new WaitForSeconds(this.timeToPauseAcceleration);
        for (int i = 50; i < 100; i++)
        {
            if (!GameManager.instance.isGameOver)
            {
                // Steps run from 51/100 to 100/100 of maximumSpeed. For example, maximumSpeed 20
                // gives 10.2 up to 20.
                this._snakeVelocity = new Vector3(maximumSpeed * (i + 1) / 100, 0);
                yield return new WaitForSeconds(time / 50);
            }
        }
    }
}
