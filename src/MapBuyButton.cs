/*
 * Buy button on the map's purchase popup. Setting CurrentCharacter writes that character's price
 * into the label. A tap starts the in-app purchase for that character and turns the touch handler
 * off. When the purchase-ended event comes back for the same character, the handler is turned on
 * again, the map's region colliders are re-enabled and the popup closes.
 */
using UnityEngine;

public class MapBuyButton : UIButton
{
    public GameObject popup;
    public ButtonTouchHandler buttonTouchHandler;
    public TextMesh priceText;

    private Character _currentChar;

    internal GameObject currentShopTile;

    internal Character CurrentCharacter
    {
        get { return _currentChar; }
        set
        {
            string price = UnityIAPManager.GetPrice(value);
            priceText.text = "Price: " + price;
            _currentChar = value;
        }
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
        buttonTouchHandler.enabled = false;

        UnityIAPManager.PurchaseProcessEnded += OnPurchaseProcessEnded;
        UnityIAPManager.BuyProduct(CurrentCharacter);
    }

    private void OnDestroy()
    {
        UnityIAPManager.PurchaseProcessEnded -= OnPurchaseProcessEnded;
    }


    /// <summary>
    /// This runs for any result, failure included, so the popup closes whenever the store answers
    /// for this character.
    /// </summary>
    private void OnPurchaseProcessEnded(Character character, PurchaseProcessResult result)
    {
        if (character == this.CurrentCharacter)
        {
            buttonTouchHandler.enabled = true;
            ActivateMapColliders();
            popup.SetActive(false);
        }
    }

    private void ActivateMapColliders()
    {
        foreach (PolygonCollider2D childCollider in MapManager.instance.childColliders)
        {
            childCollider.enabled = true;
        }
    }
}
