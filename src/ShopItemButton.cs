/*
 * A shop tile for one character. Its first child is an "owned" marker, which is shown when
 * MenuManager reports the character unlocked; Start sets it, and so does each later OnEnable.
 * Releasing a tile whose marker is hidden opens the purchase popup. It shows the character's
 * sprite, moves touch input to the UI camera, shows the navigation arrows, and hands ShopBuyButton
 * the character and this tile.
 */
using System.Linq;
using UnityEngine;

public class ShopItemButton : UIButton
{
    #region Variables

    [Space(20)]
    public Character characterName;
    public GameObject popup;
    public GameObject characterContainer;
    public GameObject purchaseBoard;
    public ButtonTouchHandler buttonTouchHandler;
    public Camera uiCamera;
    public ShopBuyButton shopBuyButton;
    public GameObject hut;
    public GameObject popupNavigationButtons;

    private CharactersForPurchaseContainer _charactersForPurchaseContainer;
    private SpriteRenderer _characterContainerSpriteRenderer;
    private GameObject _ownedMarker;

    #endregion





    #region Methods

    void Start()
    {
        _charactersForPurchaseContainer = purchaseBoard.GetComponent<CharactersForPurchaseContainer>();
        _characterContainerSpriteRenderer = characterContainer.GetComponent<SpriteRenderer>();
        _ownedMarker = gameObject.transform.GetChild(0).gameObject;
        if (!MenuManager.IsCharacterLocked(characterName))
        {
            _ownedMarker.SetActive(true);
        }
        else
        {
            _ownedMarker.SetActive(false);
        }
        UnityIAPManager.PurchaseProcessEnded += OnPurchaseProcessEnded;
    }

    void OnEnable()
    {
        // On first activation OnEnable runs before Start, when the marker is not cached yet; Start
        // covers that case.
        if (_ownedMarker != null)
        {
            if (!MenuManager.IsCharacterLocked(characterName))
            {
                _ownedMarker.SetActive(true);
            }
            else
            {
                _ownedMarker.SetActive(false);
            }
        }
    }

    void OnDestroy()
    {
        UnityIAPManager.PurchaseProcessEnded -= OnPurchaseProcessEnded;
    }

    private void OnPurchaseProcessEnded(Character character, PurchaseProcessResult result)
    {
        // The handler removes itself before checking anything, so it reacts to a single purchase
        // result after Start.
        UnityIAPManager.PurchaseProcessEnded -= OnPurchaseProcessEnded;

        // A successful Bundle1 purchase also marks this tile owned.
        if (character == characterName || character == Character.Bundle1)
        {
            if (result == PurchaseProcessResult.Success)
            {
                _ownedMarker.SetActive(true);
            }
        }
    }

    public override void OnTouchUp()
    {
        SetOriginalImage();
        // Uses activeInHierarchy, so the marker counts as hidden whenever it or any parent is
        // inactive; owned tiles ignore the release.
        if (!_ownedMarker.activeInHierarchy)
        {
            // First() throws if the purchase board has no entry for this character.
            _characterContainerSpriteRenderer.sprite = _charactersForPurchaseContainer.characterSprites
                    .Where(c => c.character == characterName).First()
                    .sprite;
            buttonTouchHandler.uiCamera = uiCamera;
            popup.SetActive(true);
            popupNavigationButtons.SetActive(true);
            shopBuyButton.CurrentCharacter = characterName;
            shopBuyButton.currentShopTile = gameObject;
        }
    }

    #endregion
}
