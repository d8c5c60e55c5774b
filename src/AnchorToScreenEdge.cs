/*
 * Moves a sprite once, at startup, so that one corner of its bounds sits a percentage inset from
 * the matching corner of the camera's screen. Two bits of the edge value choose the corner: the
 * RIGHT bit picks the right side and the BOTTOM bit picks the bottom, so TopLeft is 0, TopRight 1,
 * BottomLeft 2 and BottomRight 3.
 */
using UnityEngine;

public class AnchorToScreenEdge : MonoBehaviour
{
    /// <summary>
    /// These bit masks are tested against the ScreenEdge value, so they depend on the enum's
    /// declaration order.
    /// </summary>
    const int RIGHT = 1;
    const int BOTTOM = 2;

    public Camera cam;

    public enum ScreenEdge
    {
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }

    public ScreenEdge edge;
    /// <summary>
    /// The inset from the chosen horizontal edge, as a percentage of the camera's pixel width: 10
    /// on an 800-pixel camera is 80 pixels.
    /// </summary>
    public float xPercent;
    public float yPercent;

    private SpriteRenderer _spriteRenderer;

    void Start()
    {
        if (cam == null) cam = Camera.main;
        _spriteRenderer = GetComponent<SpriteRenderer>();
        Vector3 currentPos = transform.position;
        Vector3 targetPos = transform.position;
        // For a left edge, bounds.min.x is placed xPercent of the width from the left. For
        // example, 10 on 800 pixels gives screen x 80.
        if (((int)edge & RIGHT) == 0)
        {
            currentPos.x = _spriteRenderer.bounds.min.x;
            targetPos.x = (this.xPercent / 100f) * cam.pixelWidth;
        }
        else
        {
            currentPos.x = _spriteRenderer.bounds.max.x;
            targetPos.x = (1f - this.xPercent / 100f) * cam.pixelWidth;
        }
        if (((int)edge & BOTTOM) == 0)
        {
            // For a top edge, the inset is measured down from the top. For example, 10 on 600
            // pixels gives screen y 540.
            currentPos.y = _spriteRenderer.bounds.max.y;
            targetPos.y = (1f - this.yPercent / 100f) * cam.pixelHeight;
        }
        else
        {
            currentPos.y = _spriteRenderer.bounds.min.y;
            targetPos.y = (this.yPercent / 100f) * cam.pixelHeight;
        }

        // Converts the pixel target to world space. The z value is then reset, so the move below
        // changes only x and y.
        targetPos = cam.ScreenToWorldPoint(targetPos);
        targetPos.z = currentPos.z;
        // Adds the offset between the sprite's edge and the target, which moves the whole object
        // without resizing it.
        transform.position += targetPos - currentPos;
    }

}
