/*
 * Makes this object follow the ship wheel with an offset and tilt toward the wheel's direction of
 * travel, and caps the wheel's upward speed at maxVelocityY.
 */
using UnityEngine;

public class ShipMovement : MonoBehaviour {
	public EndlessRotator seaRotator;
	public GameObject shipWheel;
	public Vector3 shipDeltaPosition = new Vector3(0, 0.2f, 1);
	private float maxVelocityY = 27;
	Rigidbody2D _shipWheelRigidBody;

	// Use this for initialization
	void Start () {
		_shipWheelRigidBody = shipWheel.GetComponent<Rigidbody2D>();
		transform.position = shipWheel.transform.position + shipDeltaPosition;
	}
	
	// Update is called once per frame
	void Update () {
        if (!GameManager.instance.IsPaused) {
            // Controls velocity of ship (not becoming too high)
            if (_shipWheelRigidBody.velocity.y > maxVelocityY) {
                _shipWheelRigidBody.velocity = new Vector2(_shipWheelRigidBody.velocity.x, maxVelocityY);
            }

            //ANGLE CHANGE
            float angle = Vector2.Angle(_shipWheelRigidBody.velocity, Vector2.right);
            // The angle is unsigned, so it is negated for downward motion to tilt the nose down.
            if (_shipWheelRigidBody.velocity.y < 0) {
                angle = -angle;
            }
            Quaternion targetRotation = Quaternion.AngleAxis(angle, new Vector3(0, 0, 1));
            // Moves 10% of the remaining way each frame, so the tilt trails sudden turns.
            transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, 0.1f);
        }

        // Runs even while paused; the offset turns with the tilt.
        transform.position = shipWheel.transform.position + transform.rotation * shipDeltaPosition;
	}
}
