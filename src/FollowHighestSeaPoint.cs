/*
 * Eases this object's height toward LevelSpawner's currentlyHighestY.
 */
using UnityEngine;

public class FollowHighestSeaPoint : MonoBehaviour {

	public float lerpIntensity = 0.1f;

	void Start () {
		transform.position = new Vector3 (transform.position.x, LevelSpawner.instance.currentlyHighestY);
	}

	void Update () {

		float nextY = LevelSpawner.instance.currentlyHighestY;

		float currY = transform.position.y;
		// Closes lerpIntensity of the gap each frame: with 0.1, a gap of 10 becomes 9.
		currY = currY + (nextY - currY) * lerpIntensity;

		transform.position = new Vector3 (transform.position.x, currY);
	}
}
