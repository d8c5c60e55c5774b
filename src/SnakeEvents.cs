using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;


/// <summary>
/// Receives animation events from the snake devour sequence and ends the run.
/// </summary>
public class SnakeEvents : MonoBehaviour {

	public Rigidbody2D shipWheel;

    public GameObject shipSprites;
	public SpriteRenderer menuTitle;
	public Sprite gameOverSprite;
	public ButtonGamePause pauseButton;
	public GameObject continueButton;
	public GameObject facebookButton;
	public GameObject audioManager;

	private List<AudioSource> _audioSources;
	private SnakeAudio _snakeAudio;

	void Start() {
		_audioSources = new List<AudioSource>();
		//collect all audio sources attached to the manager
		for (int i = 0; i < audioManager.transform.childCount; i++) {
			_audioSources.Add(audioManager.transform.GetChild(i).gameObject.GetComponent<AudioSource>());
		}

        _snakeAudio = GetComponentInParent<SnakeAudio>();
    }

    /// <summary>
    /// Ends the game and freezes the wheel; only the wheel stays visible in place of the ship.
    /// </summary>
    public void CreatePseudoShip() {

        GameManager.instance.isGameOver = true;
		pauseButton.HideUIElements();

		//make ship stop
		shipWheel.velocity = Vector2.zero;
		shipWheel.isKinematic = true;

		//hide the ship sprites, leaving only the ship wheel
		shipSprites.SetActive(false);
	}

    public void DestroyPseudoShip() {
        SnakeScript mainSnakeScript = gameObject.transform.parent.GetComponent<SnakeScript>();

        //called when pseudoShip is destroyed
        mainSnakeScript.hasDevoured = true; //lets snake know that it has devoured ship so that it doesn't create another pseudoShip
    }

    /// <summary>
    /// Switches to the game-over menu; continue is hidden. Sources already playing fade over 5
    /// seconds so they do not keep running under the menu's music.
    /// </summary>
    public void AnimationEnd()
	{
        menuTitle.sprite = gameOverSprite;

		continueButton.SetActive(false);
		facebookButton.SetActive(true);
		pauseButton.ShowPauseMenu();
		//fadeout all music (menu will play its own music and synths would continue running)
		foreach (AudioSource source in _audioSources) {
			if (source.isPlaying) {
				StartCoroutine(AudioController.FadeOut(source, 5f));
			}
		}

	}

	private void PlayStrikeSound() {
		_snakeAudio.PlayStrike();
	}

    private void PlayDevourSound() {

        _snakeAudio.PlayDevour();
    }

	private void FadeOut() {
		_snakeAudio.FadeOut();
	}

	/// <summary>
	/// Marks the opening strike as done for LevelBeginning.
	/// </summary>
	private void SetStrikeToFinished() {
		LevelBeginning.hasInitialStrikeFinished = true;
	}

}
