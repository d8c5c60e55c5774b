/*
 * Moves its object by a fraction of the camera's horizontal movement each frame, while easing its
 * Y toward LevelSpawner's lowest Y.
 */
using UnityEngine;

public class Parallaxing : MonoBehaviour
{

    public float paralaxIntensity;
    public Transform cameraTransform;
    Vector3 _previousCameraPosition;

    void Start()
    {
        _previousCameraPosition = cameraTransform.position;
        transform.position = new Vector3(transform.position.x, LevelSpawner.instance.currentlyLowestY);
    }

    void Update()
    {
        Vector3 previousPosition = transform.position;
        Vector3 cameraDeltaPosition = cameraTransform.position - _previousCameraPosition;
        float currentY = transform.position.y;
        float lowestY = LevelSpawner.instance.currentlyLowestY;
        // Each frame closes 2% of the vertical gap: at Y 0 with a lowest Y of 10, the object moves
        // to 0.2.
        lowestY = currentY + (0.02f * (lowestY - currentY));
        transform.position = new Vector3(transform.position.x + cameraDeltaPosition.x * paralaxIntensity, lowestY);
        _previousCameraPosition = cameraTransform.position;
        // EndlessRotator receives the X actually moved this frame.
        GetComponent<EndlessRotator>().UpdateActualX(transform.position.x - previousPosition.x);
    }
}
