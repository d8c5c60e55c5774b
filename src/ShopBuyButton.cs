/*
 * Buy button of the shop popup. ShopItemButton and the navigation arrows set CurrentCharacter,
 * whose setter fills the price and name texts. Releasing the button disables the shared touch
 * handler and starts the purchase through UnityIAPManager. A PurchaseProcessEnded event for the
 * same character then re-enables input, points it at the main camera and closes the popup.
 */
using UnityEngine;

public class ShopBuyButton : UIButton
{
    #region Variables

    public GameObject popup;
    public TextMesh nameText;
    public TextMesh priceText;
    public ButtonTouchHandler buttonTouchHandler;

    internal GameObject currentShopTile;

    private Character _currentChar;

    #endregion





    #region Properties

    internal Character CurrentCharacter
    {
        get { return _currentChar; }
        // Texts refresh on every assignment, even of the same value; the backing field is stored
        // last.
        set
        {
            string price = UnityIAPManager.GetPrice(value);
            priceText.text = "Price: " + price;
            nameText.text = StoreManager.nameInShop[value];
            _currentChar = value;
        }
    }

    #endregion

    #region Methods

    void Start()
    {
        // Subscribed to the static event for the button's lifetime; OnDestroy removes the handler.
        UnityIAPManager.PurchaseProcessEnded += OnPurchaseProcessEnded;
    }

    public override void OnTouchDown()
    {
        base.OnTouchDown();
    }

    public override void OnTouchCancel()
    {
        base.OnTouchCancel();
    }

    public override void OnTouchUp()
    {
        SetOriginalImage();
        // Input stays blocked until a result arrives for CurrentCharacter; results for other
        // characters leave it disabled.
        buttonTouchHandler.enabled = false;
        UnityIAPManager.BuyProduct(CurrentCharacter);
    }

    void OnDestroy()
    {
        UnityIAPManager.PurchaseProcessEnded -= OnPurchaseProcessEnded;
    }

    private void OnPurchaseProcessEnded(Character character, PurchaseProcessResult result)
    {
        // The outcome does not matter: success or failure both restore input and close the popup.
        if (character == CurrentCharacter)
        {
            buttonTouchHandler.enabled = true;
            buttonTouchHandler.uiCamera = Camera.main;
            popup.SetActive(false);
        }
    }

    #endregion
}
