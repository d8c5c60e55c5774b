/*
 * Handles swipes on the main-menu ship. The caller supplies each touch's down and up positions,
 * and a long enough swipe replaces this ship with the previous or next character from
 * MenuCharacterContainer. A swap saves the choice as PlayerPrefs "ship", asks MenuManager to build
 * the new ship through SendMessage, plays the swipe sound, hides the first-swipe hint once, and
 * destroys this object. Swipes count only while MenuManager.isShipRockingInMain is true and no
 * menu button is pressed. ShipSwapHelper sets that flag when the return animation ends.
 */
using UnityEngine;

public class ShipSwap : MonoBehaviour
{
    #region Variables

    /// <summary>
    /// Minimum straight-line distance between the down and up points, in whatever units the
    /// caller's positions use.
    /// </summary>
    public float swipeLength = 50;

    private Vector2 _fingerDownPosition;
    private Animator _shipSpritesAnimator;
    private MenuManager _menuManager;
    private NavigationButtonType _pressedNavigationButton;
    private AudioSource _swipeSound;
    private GameObject _shipSwipeIndicator;

    #endregion





    #region Methods

    void Start()
    {
        _shipSpritesAnimator = GetComponent<Animator>();
        // GameObject.Find matches exact names among active objects only; if "_MenuManager" or
        // "SwipeSound" is missing, the GetComponent call on the null result throws.
        _menuManager = GameObject.Find("_MenuManager").GetComponent<MenuManager>();
        _swipeSound = GameObject.Find("SwipeSound").GetComponent<AudioSource>();
        _shipSwipeIndicator = GameObject.Find("ShipSwipeIndicator");
    }
    
    public void OnTouchDown(Vector2 position)
    {
        // Kept until the matching OnTouchUp; a release without a prior press compares against the
        // last stored point, or against zero at first.
        _fingerDownPosition = position;
    }

    public void OnTouchUp(Vector2 position)
    {

        // Direction comes only from the y difference. For example, a touch down at (0,100) and up
        // at (10,200) is about 100.5 apart, which exceeds 50, and 100 − 200 < 0, so it selects
        // Previous. A mostly sideways swipe still counts, decided by the sign of its small
        // vertical movement.
        if (MenuManager.isShipRockingInMain && !MenuManager.isMenuButtonPressed &&
            (Vector2.Distance(_fingerDownPosition, position) > swipeLength))
        {
            if ((_fingerDownPosition.y - position.y) < 0)
            {
                SwapShip(NavigationButtonType.Previous);
            }
            else
            {
                SwapShip(NavigationButtonType.Next);
            }
        }
    }

    /// <summary>
    /// SwapShips reads _pressedNavigationButton, so the field is set before each call.
    /// </summary>
    private void SwapShip(NavigationButtonType navigationType)
    {
        switch (navigationType)
        {
            case NavigationButtonType.Previous:
                _shipSpritesAnimator.SetTrigger("fadeOut");
                _pressedNavigationButton = NavigationButtonType.Previous;
                SwapShips();
                break;
            case NavigationButtonType.Next:
                _shipSpritesAnimator.SetTrigger("fadeOut");
                _pressedNavigationButton = NavigationButtonType.Next;
                SwapShips();
                break;
        }
    }

    private void SwapShips()
    {
        // The last array entry is skipped whenever MenuManager.isSpecialShipLocked is true. With 4
        // characters and the lock on, Next from index 2 goes to 0 and Previous from 0 goes to 2;
        // unlocked, both reach index 3.
        Character[] characters = _menuManager.GetComponent<MenuCharacterContainer>().characters;
        // If this ship's character is not in the array (index -1), Previous picks the last entry
        // and Next, for arrays of two or more, picks the first.
        int currentCharacterIndex = GetCharacterIndex();
        Character character;
        switch (_pressedNavigationButton)
        {
            case NavigationButtonType.Previous:
                if (currentCharacterIndex > 0)
                {
                    character = characters[currentCharacterIndex - 1];
                }
                else
                {
                    if (currentCharacterIndex == 0 && !MenuManager.isSpecialShipLocked)
                    {
                        character = characters[characters.Length - 1];
                    }
                    else if (currentCharacterIndex == 0 && MenuManager.isSpecialShipLocked)
                    {
                        character = characters[characters.Length - 2];
                    }
                    else
                    {
                        character = characters[characters.Length - 1];
                    }
                }
                break;
            case NavigationButtonType.Next:
                if (currentCharacterIndex < characters.Length - 1)
                {
                    if (currentCharacterIndex == characters.Length - 2 && !MenuManager.isSpecialShipLocked)
                    {
                        character = characters[currentCharacterIndex + 1];
                    }
                    else if (currentCharacterIndex == characters.Length - 2 && MenuManager.isSpecialShipLocked)
                    {
                        character = characters[0];
                    }
                    else
                    {
                        character = characters[currentCharacterIndex + 1];
                    }
                }
                else
                {
                    character = characters[0];
                }
                break;
                default:
                    // Fallback for any other enum value.
                    character = Character.OceanDrake;
                    break;
        }
        // The key persists across sessions, so the hint is hidden on the first swipe ever and
        // never again here.
        if (!PlayerPrefs.HasKey("ShipSwipeShown"))
        {
            PlayerPrefs.SetString("ShipSwipeShown", "True");
            _shipSwipeIndicator.SetActive(false);
        }
        // SendMessage calls a RunShipCreation method on the _MenuManager object's components, with
        // the chosen character as its argument.
        _menuManager.SendMessage("RunShipCreation", character);
        PlaySwipeSound();
        // Saved as the enum name, the form the ship selection screens match against.
        PlayerPrefs.SetString("ship", character.ToString());
        // This ship is destroyed last, after the replacement has been requested and the choice
        // saved.
        Destroy(gameObject);
    }

    private int GetCharacterIndex()
    {
        // Reads the character from CharacterScript on this same object.
        Character thisCharacter = GetComponent<CharacterScript>().characterName;
        return System.Array.FindIndex(_menuManager.GetComponent<MenuCharacterContainer>().characters, c => c.Equals(thisCharacter));
    }

    private void ShipNotRockingInMain()
    {
        // Clears the flag, so OnTouchUp ignores swipes until ShipSwapHelper sets it again.
        MenuManager.isShipRockingInMain = false;
    }

    private void PlaySwipeSound()
    {
        _swipeSound.Play();
    }

    #endregion
}
