/*
 * Keeps the ship wheel riding on the sea surface and sorts each landing by the angle between its
 * velocity and the surface direction. Each Update finds the sea segment under the ship's x, snaps
 * the ship to the surface height when at or below it and redirects the velocity along the surface:
 * shallow landings keep their speed, steeper ones lose speed and show a small or big splash, and
 * fast landings on a new segment count as swooshes. didHitLastFrame and _isSwooshing are set in
 * Update, then read by FixedUpdate to push the ship, by ShipControl for gravity, and by LateUpdate
 * to feed GameManager and the animators. Splash objects are created once in Start and reused.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShipCollider : MonoBehaviour {
    public EndlessRotator seaRotator;
    public float swooshMultiplier;
    public GameObject glide;
    public GameObject shipSplash;
    public GameObject shipSplashSmall;
    public GameObject swoosh;
    public GameObject shipSprites;
    public GameObject shipSplashSmallParent;
    public Animator swooshMessageAnimator;
    public SnakeScript snake;

    /// <summary>
    /// Surface height under the ship's x, recomputed every Update.
    /// </summary>
    internal float seaY;
    internal bool didHitLastFrame = false;

    Rigidbody2D _shipWheelRigidBody;

    /// <summary>
    /// Set by a fast landing on a new segment; cleared when the ship leaves the surface or the game
    /// ends.
    /// </summary>
    bool _isSwooshing;
    /// <summary>
    /// Last segment touched; swoosh detection and streak counting happen once per segment.
    /// </summary>
    GameObject _lastHitFrag;

    Animator _glideAnimator;

    GameObject _splash;
    Animator _shipSplashAnimator;

    //Audio
    AudioSource _shipSplashAudioSource;

	//ship splash small to instantiate small ship splashes from
    int _smallSplashesToSpawn = 2;
    /// <summary>
    /// Pool of _smallSplashesToSpawn (2) objects; when all are active, no small splash is shown.
    /// </summary>
    List<GameObject> _smallSplashes;

    Animator _shipSplashSmallAnimator;
    AudioSource _shipSplashSmallAudioSource;

    //Animations
    Animator _swooshAnimator;
    Animator _shipSpritesAnimator;

    /// <summary>
    /// Makes CloudTouches count at most once per jump; cleared whenever the ship is on the surface.
    /// </summary>
    bool _cloudTouchedThisJump;

    /// <summary>
    /// Lowest speed allowed when the velocity is redirected along the surface.
    /// </summary>
    public float minimumSpeed = 3;
    public float goodHitButNotSwooshSpeed = 0.55f;

	void Awake() {
		_shipWheelRigidBody = GetComponent<Rigidbody2D>();
	}

	void Start() {
        // A single big splash instance, kept inactive until a hard landing.
        _splash = Instantiate(shipSplash);
		_splash.SetActive(false);
		_shipSplashAnimator = _splash.GetComponent<Animator>();
		_shipSplashAudioSource = _splash.GetComponent<AudioSource>();

        _smallSplashes = new List<GameObject>();
        for (int i = 0; i < _smallSplashesToSpawn; i++) {
            GameObject thisShipSplashSmall = Instantiate(shipSplashSmall);
            thisShipSplashSmall.transform.parent = shipSplashSmallParent.transform;
            thisShipSplashSmall.SetActive(false);
            _smallSplashes.Add(thisShipSplashSmall);
        }
        _glideAnimator = glide.GetComponent<Animator> ();
        _swooshAnimator = swoosh.GetComponent<Animator> ();
        _shipSpritesAnimator = shipSprites.GetComponent<Animator> ();

        // Puts the ship on the sea before the first frame; a segment must exist at the ship's x.
        GameObject seaSegmentObject = seaRotator.GetObjectAtXPos(transform.position.x);
        SeaSegmentCollider seaSegmentCollider = seaSegmentObject.GetComponent<SeaSegmentCollider>();
        seaY = seaSegmentCollider.MinY(transform.position.x);



        transform.position = new Vector3(transform.position.x, seaY);

        _isSwooshing = false;
    }

    void Update() {
        GameObject currentFragment = seaRotator.GetObjectAtXPos(transform.position.x);
        SeaSegmentCollider currentFragmentCollider = currentFragment.GetComponent<SeaSegmentCollider>();
        SeaSegmentCollider.CollisionPoint point = currentFragmentCollider.GetCollisionPoint(transform.position.x);
        seaY = currentFragmentCollider.MinY(transform.position.x);
        // Example: direction (0.8, 0.6) gives normal (0.6, -0.8).
        Vector3 normal = point.direction; // 90 degree cw rotation of direction
        normal.x = point.direction.y;
        normal.y = -point.direction.x;

        if(didHitLastFrame) {
            // A surface contact in the previous frame starts a new jump for cloud counting.
            _cloudTouchedThisJump = false;
        }

        if (transform.position.y <= seaY) {
            //gets angle in degrees of velocity vector relative to swoosh vector.
            float deltaAngle = Vector2.Angle(_shipWheelRigidBody.velocity, point.direction);

            // Vector2.Angle is unsigned (0 to 180), so the sign is set here: negative when the
            // velocity points higher than the surface, positive when it points into it.
            if (_shipWheelRigidBody.velocity.normalized.y > point.direction.normalized.y) {
                deltaAngle = -deltaAngle;
            }

            if (deltaAngle < 0) {
                // Only leaving angles within 15 degrees are redirected; steeper ones keep their
                // velocity, although the ship is still snapped below.
                if (deltaAngle > -15) {
                    _shipWheelRigidBody.velocity = point.direction.normalized * Mathf.Max(_shipWheelRigidBody.velocity.magnitude, minimumSpeed);
                }
                //collision is from top --> ignore
            } else {
                // These bands apply only on the first contact frame; angles up to 30 degrees, or
                // any angle while contact continues, fall to the final else.
                if (deltaAngle > 30 && deltaAngle <= 45 && !didHitLastFrame) {
                    SpawnSmallSplash(point);
                    // Example: speed 20 landing at 40 degrees gives max(20 * 0.45, 3) = 9 along
                    // the surface.
                    _shipWheelRigidBody.velocity = point.direction.normalized * Mathf.Max((_shipWheelRigidBody.velocity.magnitude * 0.45f), minimumSpeed);
                } else if (deltaAngle > 45 && deltaAngle <= 65 && !didHitLastFrame) {
                    SpawnSmallSplash(point);
                    _shipWheelRigidBody.velocity = point.direction.normalized * Mathf.Max((_shipWheelRigidBody.velocity.magnitude * 0.35f), minimumSpeed);
                } else if (deltaAngle > 65 && !didHitLastFrame) {
                    // Placed 0.7 units along the normal from the surface point and turned to match
                    // the surface slope.
                    _splash.transform.position = new Vector3(transform.position.x, seaY) + normal.normalized * 0.7f;
                    _splash.transform.rotation = Quaternion.FromToRotation(Vector2.right, point.direction);
                    _splash.SetActive(true);


                    // An unset "Sound" key reads as 0, so the sound plays only when it is exactly
                    // 1.
                    if (PlayerPrefs.GetInt("Sound") == 1) {
						_shipSplashAudioSource.Play();
					}

					_shipSplashAnimator.SetTrigger("splash");
					_shipWheelRigidBody.velocity = point.direction.normalized * minimumSpeed;
				} else {
					// A swoosh needs a segment other than the last one touched and speed above 20.
					if (currentFragment != _lastHitFrag) {
						if (_shipWheelRigidBody.velocity.magnitude > 20) {
							_isSwooshing = true;
                            snake.AttemptInterruptDevour();

                            // The swoosh message shows only while the snake has not caught up.
                            if (!GameManager.instance.hasSnakeCaughtUp) {

                                swooshMessageAnimator.SetTrigger("playMessage");
                            }
						}
					}
					_shipWheelRigidBody.velocity = point.direction.normalized * Mathf.Max(_shipWheelRigidBody.velocity.magnitude, minimumSpeed);
				}
			}

			transform.position = new Vector3(transform.position.x, seaY);
			didHitLastFrame = true;

			// Runs once per new segment; a landing there that is not a swoosh resets SwooshesInRow
			// to 0.
			if (currentFragment != _lastHitFrag) {
				if (_isSwooshing) {
					GameManager.instance.SwooshesInRow++;
					GameManager.instance.totalSwooshes++;
				} else {
					GameManager.instance.SwooshesInRow = 0;
				}
				_lastHitFrag = currentFragment;
			}
		} else {
			// While swooshing on the same segment sloping down (direction y at most -0.2), the
			// ship is held to the surface instead of leaving it.
			if (_isSwooshing && point.direction.normalized.y <= -0.2 && (currentFragment == _lastHitFrag)) {
				transform.position = new Vector3(transform.position.x, seaY);
				didHitLastFrame = true;
			} else if (transform.position.y > seaY + 0.25f || currentFragment != _lastHitFrag) {
				didHitLastFrame = false;
				_isSwooshing = false;

				// More than 35 above the surface counts one cloud touch for this jump.
				if (transform.position.y > seaY + 35 && !_cloudTouchedThisJump) {
					GameManager.instance.CloudTouches++;
					_cloudTouchedThisJump = true;
				}
			}
		}

		if (GameManager.instance.isGameOver) {
			_isSwooshing = false;
			// Only a ship on the surface is frozen; one in the air keeps moving.
			if (didHitLastFrame) {
				_shipWheelRigidBody.velocity = Vector2.zero;
				_shipWheelRigidBody.isKinematic = true;
			}
		}
    }

    /// <summary>
    /// Force is 25 divided by the horizontal speed, along the velocity: velocity (10, 0) gets force
    /// (2.5, 0), so faster horizontal movement gets a smaller push.
    /// </summary>
    void FixedUpdate() { // boost when swooshing
        if (_isSwooshing && didHitLastFrame) {
            _shipWheelRigidBody.AddForce(_shipWheelRigidBody.velocity.normalized * 25 / _shipWheelRigidBody.velocity.x);
        }
    }

    /// <summary>
    /// Runs after every Update, so the animators read this frame's contact and swoosh flags.
    /// </summary>
    void LateUpdate () {
        HandleShipAnimations ();
    }

    void HandleShipAnimations () {
        if(didHitLastFrame) {
            GameManager.instance.shipLastHitX = transform.position.x;
        }

        if (didHitLastFrame && _isSwooshing) {
            if(!GameManager.instance.wasLastHitSwoosh) {
                GameManager.instance.wasLastHitSwoosh = true;
            }
        } else if (didHitLastFrame && !_isSwooshing) {
            // A landing that is not a swoosh clears wasLastHitSwoosh, unless a keg was picked up
            // since the last jump, in which case it counts as a swoosh and the hit x is recorded.
            if(!GameManager.instance.hasKegBeenPickedUp) {
                if(GameManager.instance.wasLastHitSwoosh) {
                    GameManager.instance.wasLastHitSwoosh = false;
                }
            } else {
                //ship got a good speed by gliding
                if(!GameManager.instance.wasLastHitSwoosh) {
                    GameManager.instance.wasLastHitSwoosh = true;
                    GameManager.instance.shipLastHitX = transform.position.x;
                }
            }
        }

        // The keg flag set by PickupItems lasts only until the ship is next in the air.
        if(!didHitLastFrame && GameManager.instance.hasKegBeenPickedUp) {
            GameManager.instance.hasKegBeenPickedUp = false;
        }

        //ship has animation of its own
        if(_shipSpritesAnimator && _shipSpritesAnimator.isActiveAndEnabled) {
            _shipSpritesAnimator.SetBool("wasShipKickedOff", LevelBeginning.wasShipKickedOff);
            _shipSpritesAnimator.SetBool("didHitLastFrame", didHitLastFrame);
            _shipSpritesAnimator.SetBool("isSwooshing", _isSwooshing);
            _shipSpritesAnimator.SetFloat("velocityY", _shipWheelRigidBody.velocity.y);
            // Angle from straight down: falling straight down gives 0, horizontal motion gives 90.
            _shipSpritesAnimator.SetFloat("direction", Vector2.Angle(Vector2.down, _shipWheelRigidBody.velocity));

            if(swooshMessageAnimator.isActiveAndEnabled) {
                swooshMessageAnimator.SetBool("didHitLastFrame", didHitLastFrame);
            }
        }

        if (_glideAnimator && _glideAnimator.isActiveAndEnabled && !_isSwooshing) {
            _glideAnimator.SetBool ("didHitLastFrame", didHitLastFrame);
            _glideAnimator.SetBool ("wasShipKickedOff", LevelBeginning.wasShipKickedOff);
        }
        if (_swooshAnimator && _swooshAnimator.isActiveAndEnabled) {
            _swooshAnimator.SetBool ("didHitLastFrame", didHitLastFrame);
            _swooshAnimator.SetBool ("isSwooshing", _isSwooshing);
        }

        if(swooshMessageAnimator && swooshMessageAnimator.isActiveAndEnabled) {
            swooshMessageAnimator.SetBool("didHitLastFrame", didHitLastFrame);
        }
    }

    /// <summary>
    /// Reuses the first inactive pool object; when both are active the call does nothing.
    /// </summary>
    void SpawnSmallSplash(SeaSegmentCollider.CollisionPoint p)
    {
        Vector3 normal = p.direction; // 90 degree cw rotation of direction
        normal.x = p.direction.y;
        normal.y = -p.direction.x;

        //iterate over all small ship splash objects and find the first one which is not in use
        for (int i = 0; i < _smallSplashes.Count; i++) {
            // activeInHierarchy marks a pool object as in use; it becomes free again only when it
            // is deactivated.
            if (!_smallSplashes[i].activeInHierarchy) {
                _shipSplashSmallAnimator = _smallSplashes[i].GetComponent<Animator>();
                _shipSplashSmallAudioSource = _smallSplashes[i].GetComponent<AudioSource>();

                _smallSplashes[i].transform.position = new Vector3(transform.position.x, seaY) + normal.normalized * 0.7f;
                _smallSplashes[i].transform.rotation = Quaternion.FromToRotation(Vector2.right, p.direction);
                _smallSplashes[i].SetActive(true);


				if (PlayerPrefs.GetInt("Sound") == 1) {
					_shipSplashSmallAudioSource.Play();
				}

				_shipSplashSmallAnimator.SetTrigger("splash");
                break;
            }
        }
    }
}
