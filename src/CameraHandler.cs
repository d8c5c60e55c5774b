/*
 * Each frame, after movement, fits an orthographic camera between a slowly eased floor below the
 * sea and a margin above the ship. It places the view ahead of the ship by an offset that grows
 * with zoom.
 */
using UnityEngine;

public class CameraHandler : MonoBehaviour {
    public Transform shipTrans;
    public ShipCollider shipCollider;
    
    public float smallestCameraSize;
    public float biggestCameraSize;

    public float smallestXOffset;
    public float biggestXOffset;
    
    private float _bottom = -3f;
    private float _lead = 2.5f;
    private float _above = 3.5f;
    
    void LateUpdate () {
        // bottom position goal
        float t = shipCollider.seaY - 5f;
        // Moves _bottom 2% of the remaining gap per frame toward five units below seaY, so the
        // easing speed depends on frame rate.
        _bottom = _bottom + 0.02f * (t - _bottom);
        // camera size
        float size = (shipTrans.position.y + _above - _bottom) / 2f;
        size = Mathf.Max(size, smallestCameraSize);
        Camera.main.orthographicSize = size;
        // camera lead
        _lead = smallestXOffset + ((size - smallestCameraSize) / (biggestCameraSize - smallestCameraSize)) * (biggestXOffset - smallestXOffset);
        
        transform.position = new Vector3(shipTrans.position.x + _lead, _bottom + size, -10);
    }
}
