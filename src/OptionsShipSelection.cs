/*
 * Options button that opens the ship selection popup preloaded with the saved ship. The character
 * it finds is written to ShipSelectionCharacterObjectScript.currentCharacter. The navigation
 * arrows then change that value, and ShipSelectionChooseButton saves it.
 */
using System.Linq;
using UnityEngine;

public class OptionsShipSelection : UIButton
{
	#region Variables

	public GameObject popup;
	public ButtonTouchHandler buttonTouchHandler;
	public Camera uiCamera;
    public GameObject characterContainer;
    public GameObject shipSelectionBoard;

	private SpriteRenderer _characterContainerSpriteRenderer;

    #endregion





    #region Methods

    void Start()
    {
        _characterContainerSpriteRenderer = characterContainer.GetComponent<SpriteRenderer>();
    }

    public override void OnTouchDown()
	{
		base.OnTouchDown ();
	}

	public override void OnTouchCancel()
	{
		base.OnTouchCancel ();
	}

	/// <summary>
	/// Shows the selection popup with the saved ship's sprite and character. If "ship" is unset or matches no
	/// Character, both are left as they were.
	/// </summary>
	public override void OnTouchUp()
	{
	    popup.SetActive(true);
	    // The touch handler uses the popup's UI camera until a popup button sets Camera.main back.
	    buttonTouchHandler.uiCamera = uiCamera;
        // Saved names are compared with each enum name, so "ship" must hold exactly a
        // Character.ToString() value, the form ShipSelectionChooseButton and ShipSwap write.
        System.Array characters = System.Enum.GetValues(typeof(Character));
        for (int i = 0; i < characters.Length; i++)
	    {
	        if (PlayerPrefs.HasKey("ship") && PlayerPrefs.GetString("ship").Equals(characters.GetValue(i).ToString()))
	        {
	            // First() throws if the board's characterSprites has no entry for the matched
	            // character.
	            _characterContainerSpriteRenderer.sprite = shipSelectionBoard.GetComponent<CharactersForPurchaseContainer>()
	                    .characterSprites.Where(c => c.character == (Character) characters.GetValue(i)).First()
	                    .sprite;
	            characterContainer.GetComponent<ShipSelectionCharacterObjectScript>().currentCharacter = (Character) characters.GetValue(i);
	        }
	    }
    }

    #endregion
}
