/*
 * Spawns howMuchToSpawn fog sprites from x -10, edge to edge at local height height under
 * fogRotator. The rotator then recycles them unchanged.
 */
using UnityEngine;

public class FogSpawner : MonoBehaviour, IEndlessRotatorDataSource {

	public GameObject fogPrefab;
	public Sprite fogSprite;
	public EndlessRotator fogRotator;
	public float height;
	public int howMuchToSpawn = 3;

	void Start() {
		fogRotator.dataSource = this;
		fogRotator.StartRotating (PrefabComponentType.Sprite);
	}

	public GameObject[] ObjectsToRotate() {
		
		GameObject[] initialObjects = new GameObject[howMuchToSpawn];
		
		float x = -10;
		for( int i = 0; i < initialObjects.Length; i++) {
			
			initialObjects[i] = Instantiate ( fogPrefab, new Vector3(x, 0f), Quaternion.identity) as GameObject;
			SpriteRenderer fogRenderer = initialObjects[i].GetComponent<SpriteRenderer>();
			fogRenderer.sprite = fogSprite;
			fogRenderer.transform.parent = fogRotator.transform;
			// Only y is set locally; x keeps the spawn position.
			fogRenderer.transform.localPosition = new Vector3 (fogRenderer.transform.localPosition.x, height);

			// The next fog piece starts where this one ends.
			x += fogRenderer.bounds.size.x;
		}
		
		return initialObjects;
	}
}
