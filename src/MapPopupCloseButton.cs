/*
 * Closes the map purchase popup without buying. It restores the button image and re-enables the
 * map region colliders that were turned off when the popup opened, so map buttons respond again.
 * Then it hides the popup.
 */
using UnityEngine;

public class MapPopupCloseButton : UIButton
{
    public GameObject popup;
    public ButtonTouchHandler buttonTouchHandler;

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
        ActivateMapColliders();
        popup.SetActive(false);
    }

    private void ActivateMapColliders()
    {
        foreach (PolygonCollider2D childCollider in MapManager.instance.childColliders)
        {
            childCollider.enabled = true;
        }
    }
}
