/*
 * Holds two prefab references for other code to read; it has no behaviour.
 */
using UnityEngine;

public class ShipObject : MonoBehaviour {
	public GameObject shipPrefab;
	public GameObject shipForSnakesPrefab;
}
