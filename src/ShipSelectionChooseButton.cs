/*
 * Confirm button of the ship selection popup. Pressing plays its sound and shows the pressed
 * image. Releasing saves the character currently shown, read from
 * ShipSelectionCharacterObjectScript, as PlayerPrefs "ship", closes the popup and returns touch
 * input to the main camera.
 */
using System.Linq;
using UnityEngine;

public class ShipSelectionChooseButton : UIButton
{
    #region Variables

    public GameObject popup;
    public ButtonTouchHandler buttonTouchHandler;
    public GameObject character;
    public SpriteRenderer shipHullSpriteRenderer;
    public SpriteRenderer shieldsSpriteRenderer;
    public GameObject oars;
    public GameObject oarsSplash;
    public AudioSource chooseButtonAudioSource;
    public CharacterSprites[] characterSprites;

    private ShipSelectionCharacterObjectScript _shipSelectionCharacterObjectScript;

    #endregion





    #region Methods

    void Start()
    {
        _shipSelectionCharacterObjectScript = character.GetComponent<ShipSelectionCharacterObjectScript>();
    }

    public override void OnTouchDown()
    {
        chooseButtonAudioSource.Play();
        SetAlternateImage();
    }

    public override void OnTouchCancel()
    {
        SetOriginalImage();
    }

    public override void OnTouchUp()
    {
        SetOriginalImage();

        // First() throws if characterSprites lacks an entry for the shown character, so each
        // selectable Character needs one in the inspector array.
        CharacterSprites currentCharacter =
            characterSprites.Where(
                    c => c.character.Equals(_shipSelectionCharacterObjectScript.currentCharacter))
                .First();

        // Stored as the enum name, the form that OptionsShipSelection and ShipSwap match against.
        PlayerPrefs.SetString("ship", currentCharacter.character.ToString());

        popup.SetActive(false);
        // Restores the camera that the opening button swapped out for the popup's UI camera.
        buttonTouchHandler.uiCamera = Camera.main;
    }

    #endregion



    #region Structs

    /// <summary>
    /// Inspector entry that pairs a character with its hull and shield sprites.
    /// </summary>
    [System.Serializable]
    public struct CharacterSprites
    {
        public Character character;
        public Sprite hull;
        public Sprite shields;
    }

    #endregion
}
