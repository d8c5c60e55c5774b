/*
 * Sets the ship wheel's gravity scale every frame: gravityScaleShoot while Shoot or any touch is
 * held before game over, otherwise normal gravity in the air.
 */
using UnityEngine;

public class ShipControl : MonoBehaviour {
	public float gravityScaleShoot;
	public float gravityScaleNormal;

	Rigidbody2D _shipWheelRigidBody;
	ShipCollider _shipColliderScript;

    void Start() {
		_shipWheelRigidBody = GetComponent<Rigidbody2D>();
		_shipColliderScript = GetComponent<ShipCollider>();

	}

    void Update() {
		if (!GameManager.instance.isGameOver && (Input.GetButton ("Shoot") || Input.touchCount > 0)) {
			_shipWheelRigidBody.gravityScale = gravityScaleShoot;
		} else {
			if (!_shipColliderScript.didHitLastFrame) {
				_shipWheelRigidBody.gravityScale = gravityScaleNormal;
			} else {
				// Zero gravity while on the surface.
				_shipWheelRigidBody.gravityScale = 0;
			}
		}
	}
}
