/*
 * Holds the ship wheel kinematic until the player starts the level, then launches it. Update waits
 * for a closed tutorial and an unpaused game, then on the Shoot button or any touch frees and
 * pushes the wheel, hides the start message, triggers the snake animator, plays music and the
 * start sound if enabled, and starts the snake chasing.
 */
using UnityEngine;

public class LevelBeginning : MonoBehaviour {
	
	public SnakeScript snake;

	public GameObject shipSprites;
	public GameObject shipWheel;
	
	public float initialForceX;
	public float initialForceY;
	

	public Animator snakeAnimator;
	public AudioSource backgroundMusicAudioSource;
	public AudioSource seaAudioSource;

	public AudioSource levelStartAudioSource;

	Rigidbody2D _shipWheelRigidBody;

	/// <summary>
	/// Shared statics; Start resets both because static values persist when a scene is reloaded.
	/// </summary>
	internal static bool wasShipKickedOff;
	internal static bool hasInitialStrikeFinished;



	// Use this for initialization
	void Start ()
	{
		_shipWheelRigidBody = shipWheel.GetComponent<Rigidbody2D>();
		_shipWheelRigidBody.isKinematic = true;
		wasShipKickedOff = false;
		hasInitialStrikeFinished = false;
		if(AudioController.isSoundOn)
		{
			seaAudioSource.Play();
		}
	}

	void Update()
	{
		if(GameManager.instance.isTutorialClosed && !LevelBeginning.wasShipKickedOff && !GameManager.instance.IsPaused)
		{
			//start the game on the Shoot button
			//for mobile, this is touch
			if(Input.GetButton("Shoot") || Input.touchCount > 0) {
				_shipWheelRigidBody.isKinematic = false;
				GameManager.instance.activeGameStartMessage.SetActive(false);
				_shipWheelRigidBody.AddForce(new Vector2(initialForceX, initialForceY));
				snakeAnimator.SetTrigger("gameStarted");
				// Setting the flag makes this launch block run only once per level.
				LevelBeginning.wasShipKickedOff = true;

				if(AudioController.isMusicOn && !backgroundMusicAudioSource.isPlaying) {
					backgroundMusicAudioSource.Play();
				}

				if(AudioController.isSoundOn && !levelStartAudioSource.isPlaying) {
					levelStartAudioSource.Play();
				}
				if(this.snake)
				{
					this.snake.StartChasing();
				}
			}
		}

	}
	
}
