/*
 * Map button for the extra serpent level. While the level is locked, a tap disables the map
 * colliders and opens the shared purchase popup set to the Midgard Serpent character, showing the
 * extra-level sprite. Once the level is unlocked, a tap triggers the ship animation and loads
 * build index 3. A successful serpent purchase triggers the serpent's first-unlock animation,
 * through a handler added at Start and removed on destroy.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MapSerpentButton : UIButton
{
    public Animator ship;
    public string animationTriggerName;
    public LockState state;
    public Level levelName;
    public Sprite extraLevel;

    public GameObject popup;
    public GameObject characterContainer;
    public ButtonTouchHandler buttonTouchHandler;

    public Camera mapMainCamera;

    public Animator serpentAnimator;

    public override void OnTouchUp()
    {
        // Uses the shared loading flag of the level buttons; the loading coroutine sets it.
        if (state == LockState.Locked && !MapSceneLevelButton.isLoadingLevel)
        {
            DeactivateMapColliders();
            OpenPopup();
        }
        else if (!MapSceneLevelButton.isLoadingLevel)
        {
            ship.SetTrigger(animationTriggerName);
            StartCoroutine(LoadingCoroutine());
        }
    }

    private IEnumerator LoadingCoroutine()
    {
        MapSceneLevelButton.isLoadingLevel = true;
        yield return new WaitForSeconds(2f);
        // This coroutine waits on the load operation before clearing the shared flag. The level
        // buttons instead leave the flag set.
        AsyncOperation async = SceneManager.LoadSceneAsync(3);

        yield return async;

        MapSceneLevelButton.isLoadingLevel = false;
    }

    private void UnlockLevel()
    {
        PlayerPrefs.SetString(
            levelName.ToString() + "State",
            LockState.Unlocked.ToString()
        );
    }

    private void SetLevelStateToUnlocked()
    {
        // GetComponent returns this same script when only one is attached. It moves Locked to
        // Unlocked and leaves any other state untouched.
        if (GetComponent<MapSerpentButton>().state == LockState.Locked)
        {
            GetComponent<MapSerpentButton>().state = LockState.Unlocked;
        }
    }

    private void DeactivateMapColliders()
    {
        foreach (PolygonCollider2D childCollider in MapManager.instance.childColliders)
        {
            childCollider.enabled = false;
        }
    }

    private void OpenPopup()
    {
        popup.SetActive(true);
        // Setting CurrentCharacter also writes the price label, so the popup shows the serpent's
        // price as soon as it opens.
        popup.GetComponentInChildren<MapBuyButton>().CurrentCharacter = Character.MidgardSerpent;
        characterContainer.GetComponent<SpriteRenderer>().sprite = extraLevel;
    }

    private void Start()
    {
        UnityIAPManager.PurchaseProcessEnded += OnPurchaseProcessEnded;
    }

    private void OnDestroy()
    {
        UnityIAPManager.PurchaseProcessEnded -= OnPurchaseProcessEnded;
    }

    private void OnPurchaseProcessEnded(Character character, PurchaseProcessResult result)
    {
        // Only the animation is triggered here; the button's state field is not changed.
        if (result == PurchaseProcessResult.Success && character == Character.MidgardSerpent)
        {
            serpentAnimator.SetTrigger("firstUnlock");
        }
    }
}
