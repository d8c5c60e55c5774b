/*
 * Moves the object straight down at speed units per second.
 */
using UnityEngine;

public class DrippingSlime : MonoBehaviour {

	public float speed;

	void Update () {
		transform.Translate (Vector2.down * speed * Time.deltaTime);
	}
}
