/*
 * Closes the requirements parchment. It restores the button image, re-enables every map region
 * collider that the level button turned off when it opened the parchment, and then hides the
 * parchment.
 */
using UnityEngine;

public class MapParchmentCloseButton : UIButton
{
    public GameObject parchment;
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
        parchment.SetActive(false);
    }

    private void ActivateMapColliders()
    {
        foreach (PolygonCollider2D childCollider in MapManager.instance.childColliders)
        {
            childCollider.enabled = true;
        }
    }
}
