/*
 * Handles the ship's trigger contacts with mugs, kegs and slime during a run. A mug or keg contact
 * hides the item, plays its sound, raises the on-screen counter, fires the animation and spawns a
 * particle effect that destroys itself. A keg also adds speed along the current velocity and asks
 * the snake to interrupt its devour. Unlock progress is checked against UnlockingManager's current
 * requirements: "total" counts build up in PlayerPrefs across runs, while "single run" checks use
 * the GameManager counters that Start resets to zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PickupItems : MonoBehaviour {
    public SpriteNumber beerMugsCollNum;
    public SpriteNumber kegsCollNum;
    public float forceMagnitude;
    public AudioSource beerMugAudioSource;
    public BeerMugAudioController beerMugAudioController;
    public AudioSource kegAudioSource;
    public GameObject mugPickUpEffect;
    public GameObject kegPickUpEffect;
    public Animator kegAnimator;
    public Animator beerMugAnimator;
    /// <summary>
    /// Ship body read in Start; only the keg boost changes it.
    /// </summary>
    Rigidbody2D _body;
    /// <summary>
    /// Set once in Start; the requirement indexer lookups below only run when the matching flag is
    /// true, so a missing key is never indexed.
    /// </summary>
    bool _doesContainTotalMugs;
    bool _doesContainTotalKegs;
    bool _doesContainMugsSingleRun;
    bool _doesContainKegsSingleRun;
    /// <summary>
    /// Set once a requirement has been fulfilled in this run, so FulfillRequirement is called at
    /// most once per requirement per Start.
    /// </summary>
    bool _totalMugsFulfilled;
    bool _mugsSingleRunFulfilled;
    bool _totalKegsFulfilled;
    bool _kegsSingleRunFulfilled;

    /// <summary>
    /// Resets the run counters that the single-run checks compare against; requirement presence is
    /// read only here, so later changes are not seen during the run.
    /// </summary>
    void Start () {
        GameManager.instance.mugCounter = 0;
        GameManager.instance.kegCounter = 0;
        GameManager.instance.pointCounter = 0;
        _body = GetComponent<Rigidbody2D>();        

        _doesContainTotalMugs = UnlockingManager.instance.currentRequirements.ContainsKey(UnlockingRequirement.MugsTotal);
        _doesContainMugsSingleRun = UnlockingManager.instance.currentRequirements.ContainsKey(UnlockingRequirement.MugsSingleRun);
        _doesContainTotalKegs = UnlockingManager.instance.currentRequirements.ContainsKey(UnlockingRequirement.KegsTotal);
        _doesContainKegsSingleRun = UnlockingManager.instance.currentRequirements.ContainsKey(UnlockingRequirement.KegsSingleRun);

        _totalMugsFulfilled = false;
        _mugsSingleRunFulfilled = false;
        _totalKegsFulfilled = false;
        _kegsSingleRunFulfilled = false;
    }

    static Dictionary<string, int> my;
    public float level1 = 500;
    public float level2 = 1000;
    public float level3 = 1800;
    public float level4 = 3000;
    public float level5 = 4500;
    public float level6 = 6000;

    /// <summary>
    /// Nothing is collected after game over; tags other than the three cases are ignored.
    /// </summary>
    void OnTriggerEnter2D (Collider2D other) {
        if (!GameManager.instance.isGameOver) {
            switch (other.gameObject.tag) {
                case "BeerMug":
                    other.gameObject.SetActive (false);

                    PlayBeerMugAudio ();
                    SetBeerMugCounter ();
                    PlayBeerMugAnimation();
                    // Total and single-run checks form an if/else-if, so while MugsTotal is
                    // present and unfulfilled the single-run check is skipped for that pickup, and
                    // the stored total only grows while its requirement is pending.
                    if (_doesContainTotalMugs && !_totalMugsFulfilled) {
                        UpdateRequirementInPrefs (UnlockingRequirement.MugsTotal);
                        // Example: stored total 49, requirement 50; the update above stores 50,
                        // the read returns 50, 50 >= 50, so the requirement is fulfilled.
                        if (GetTotalMugs()
                            >= UnlockingManager.instance.currentRequirements[UnlockingRequirement.MugsTotal]) {
                            UnlockingManager.instance.FulfillRequirement (UnlockingRequirement.MugsTotal);
                            _totalMugsFulfilled = true;
                        }
                    } else if(_doesContainMugsSingleRun && !_mugsSingleRunFulfilled
                        && GameManager.instance.mugCounter >= UnlockingManager.instance.currentRequirements[UnlockingRequirement.MugsSingleRun]) {
                        // Stores this run's count itself, overwriting any earlier value.
                        UpdateRequirementInPrefs(UnlockingRequirement.MugsSingleRun, GameManager.instance.mugCounter);
                        UnlockingManager.instance.FulfillRequirement(UnlockingRequirement.MugsSingleRun);
                        _mugsSingleRunFulfilled = true;
                    }

                    // Set after PlayBeerMugAudio has read the previous value, so the pitch check
                    // measures the time since the prior mug.
                    beerMugAudioController.pickUpTime = Time.timeSinceLevelLoad;
                    HandlePickupEffects (other.gameObject, mugPickUpEffect);
                    other.gameObject.SetActive (false);
                    break;

                case "Keg":
                    other.gameObject.SetActive (false);

                    SetKegBoost ();
                    GameManager.instance.hasKegBeenPickedUp = true;
                    // The snake reference is fetched through ShipCollider on every keg pickup.
                    GetComponent<ShipCollider>().snake.AttemptInterruptDevour();
                    PlayKegAudio ();
                    SetKegCounter ();
                    PlayKegAnimation();
                    if (_doesContainTotalKegs && !_totalKegsFulfilled) {
                        UpdateRequirementInPrefs(UnlockingRequirement.KegsTotal);
                        if (GetTotalKegs()
                            >= UnlockingManager.instance.currentRequirements[UnlockingRequirement.KegsTotal]) {
                            UnlockingManager.instance.FulfillRequirement(UnlockingRequirement.KegsTotal);
                            _totalKegsFulfilled = true;
                        }
                    } else if(_doesContainKegsSingleRun && !_kegsSingleRunFulfilled
                        && GameManager.instance.kegCounter >= UnlockingManager.instance.currentRequirements[UnlockingRequirement.KegsSingleRun]) {
                        UpdateRequirementInPrefs(UnlockingRequirement.KegsSingleRun, GameManager.instance.kegCounter);
                        UnlockingManager.instance.FulfillRequirement(UnlockingRequirement.KegsSingleRun);
                        _kegsSingleRunFulfilled = true;
                    }

                    HandlePickupEffects (other.gameObject, kegPickUpEffect);
                    other.gameObject.SetActive (false);
                    break;

                case "Slime":
                    DrippingSlime ds = other.gameObject.GetComponent<DrippingSlime> ();
                    // Float Range includes both ends, so speed falls in 2 to 4.
                    ds.speed = UnityEngine.Random.Range (2f, 4f);
                    break;
            }
        }
    }

    /// <summary>
    /// Pitch rises by 0.1 for each mug within 2 seconds of the last one, otherwise it resets; a
    /// zero time counts as unset. Example: mugs at 5.0, 6.5 and 9.0 seconds: each of the first two
    /// adds 0.1 (gaps 0 and 1.5), the third resets (gap 2.5).
    /// </summary>
    void PlayBeerMugAudio () {
        if (beerMugAudioController.pickUpTime == 0) {
            beerMugAudioController.pickUpTime = Time.timeSinceLevelLoad;
        }

        if (Time.timeSinceLevelLoad - beerMugAudioController.pickUpTime < 2f) {
            beerMugAudioSource.pitch += 0.1f;
        } else {
            beerMugAudioSource.pitch = beerMugAudioController.startingPitch;
        }
        beerMugAudioSource.Play ();
    }

    void SetBeerMugCounter () {
        // Pre-increment, so the display shows the new count.
        beerMugsCollNum.SetNumber (++GameManager.instance.mugCounter);
    }

    /// <summary>
    /// The effect is destroyed after the particle system's current time plus its start lifetime,
    /// for example 0 + 1.5 = 1.5 seconds after spawning.
    /// </summary>
    void HandlePickupEffects (GameObject pickupItem, GameObject effect) {
        var systemEffect = (GameObject) Instantiate (effect, pickupItem.transform.position, pickupItem.transform.rotation);
        ParticleSystem particle = systemEffect.GetComponent<ParticleSystem> ();
        Destroy (systemEffect, particle.time + particle.startLifetime);
    }

    void SetKegBoost () {
        // Adds forceMagnitude to the speed without changing direction; velocity (6, 8) with
        // forceMagnitude 5 becomes (9, 12). A zero velocity normalizes to zero, so it gets no
        // boost.
        _body.velocity += _body.velocity.normalized * forceMagnitude;
    }

    void SetKegCounter () {
        kegsCollNum.SetNumber (++GameManager.instance.kegCounter);
    }

    void PlayKegAudio () {
        kegAudioSource.Play ();
    }

    /// <summary>
    /// Keys are the enum names; the total cases add one to the stored value (GetInt gives 0 for an
    /// absent key), and count is used only by the single-run cases.
    /// </summary>
    void UpdateRequirementInPrefs(UnlockingRequirement requirement, int count = 0) {

        switch(requirement) {

            case UnlockingRequirement.MugsTotal:
                PlayerPrefs.SetInt(UnlockingRequirement.MugsTotal.ToString(),
                                   PlayerPrefs.GetInt(UnlockingRequirement.MugsTotal.ToString()) + 1);
                break;

            case UnlockingRequirement.KegsTotal:
                PlayerPrefs.SetInt(UnlockingRequirement.KegsTotal.ToString(),
                                   PlayerPrefs.GetInt(UnlockingRequirement.KegsTotal.ToString()) + 1);
                break;

            case UnlockingRequirement.MugsSingleRun:
                PlayerPrefs.SetInt(UnlockingRequirement.MugsSingleRun.ToString(), count);
                break;

            case UnlockingRequirement.KegsSingleRun:
                PlayerPrefs.SetInt(UnlockingRequirement.KegsSingleRun.ToString(), count);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Reads the totals written by UpdateRequirementInPrefs; 0 if never written.
    /// </summary>
    int GetTotalKegs() {
        return PlayerPrefs.GetInt(UnlockingRequirement.KegsTotal.ToString());
    }
    int GetTotalMugs() {
        return PlayerPrefs.GetInt(UnlockingRequirement.MugsTotal.ToString());
    }

    void PlayKegAnimation()
    {
        // The controller needs a trigger parameter named "pickedUp".
        kegAnimator.SetTrigger("pickedUp");
    }
    void PlayBeerMugAnimation()
    {
        beerMugAnimator.SetTrigger("pickedUp");
    }
}
