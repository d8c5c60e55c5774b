/*
 * Menu button that loads onward with the ship currently shown, or opens the purchase popup for
 * that ship's character if it is locked. The ship is the first child of shipParent; it is cached
 * at Start and re-read when the cached animator is gone. The static
 * MenuManager.isMenuButtonPressed flag is cleared at Start and stops a second tap from starting
 * another load. After a one-second delay, build index 7 on an iPad, otherwise 6, loads additively
 * while a two-second fade runs.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuGoToMapButton : UIButton
{
    public Transform shipParent;
    public Animator shipLockedMessageAnimator;
    public Camera uiCamera;
    public ButtonTouchHandler buttonTouchHandler;
    public GameObject characterContainer;
    public GameObject purchaseBoard;
    public GameObject popup;
    public GameObject shipSwipeIndicator;

    GameObject _ship;
    CharacterScript _shipCharacterScript;
    Animator _shipAnimator;
    SpriteRenderer _characterContainerSpriteRenderer;

    private void Start()
    {
        MenuManager.isMenuButtonPressed = false;
        _ship = shipParent.GetChild(0).gameObject;
        _shipAnimator = _ship.GetComponent<Animator>();
        _shipCharacterScript = _ship.GetComponent<CharacterScript>();
        _characterContainerSpriteRenderer = characterContainer.GetComponent<SpriteRenderer>();
    }

    public override void OnTouchUp()
    {
        base.OnTouchUp();

        // Refreshes the cache if the cached ship object was destroyed, because a destroyed Unity
        // object compares equal to null.
        SetNewShip();


        //To open popup and buy the character
        if (!MenuManager.isMenuButtonPressed)
        {
            // A locked ship returns before the flag is set, so the player can close the popup and
            // tap again.
            if (MenuManager.IsCharacterLocked(_shipCharacterScript.characterName))
            {
                OpenPopup();
                return;
            }

            //Starts the loading animation
            MenuManager.isMenuButtonPressed = true;

            _shipAnimator.SetTrigger("menuButtonPressed");

            shipSwipeIndicator.SetActive(false);

            FindObjectOfType<FadeToBlack>().Fade(2f);

            //Loads the next scene additively
            StartCoroutine(LoadingCoroutine());
        }
    }

    private IEnumerator LoadingCoroutine()
    {
        yield return new WaitForSeconds(1f);
        int sceneNum = ApplicationManager.instance.isIpad ? 7 : 6;
        AsyncOperation async = SceneManager.LoadSceneAsync(sceneNum, LoadSceneMode.Additive);
        while (!async.isDone)
        {
            yield return new WaitForSeconds(1f);
        }
    }

    private void SetNewShip()
    {
        // if Animator is null all other components are null as well
        if (_shipAnimator == null)
        {
            _ship = shipParent.GetChild(0).gameObject;
            _shipAnimator = _ship.GetComponent<Animator>();
            _shipCharacterScript = _ship.GetComponent<CharacterScript>();
        }
    }

    private void OpenPopup()
    {
        popup.SetActive(true);
        buttonTouchHandler.uiCamera = uiCamera;
        popup.GetComponentInChildren<ShopBuyButton>().CurrentCharacter = _shipCharacterScript.characterName;
        // First throws InvalidOperationException when no sprite entry exists for the character, so
        // every character that can be locked needs an entry in the purchase board's list.
        _characterContainerSpriteRenderer.sprite = purchaseBoard.
        GetComponent<CharactersForPurchaseContainer>().
        characterSprites.Where(
        c => c.character == _shipCharacterScript.characterName
        ).First().sprite;
    }
}
