/*
 * Spawns howMuchToSpawn clouds from x -10, placed edge to edge at local height 50 under
 * cloudRotator. Start hands them to the rotator, which recycles them unchanged, because there is
 * no delegate.
 */
using UnityEngine;

public class CloudSpawner : MonoBehaviour, IEndlessRotatorDataSource {

	public GameObject cloudPrefab;
	public Sprite cloudSprite;
	public EndlessRotator cloudRotator;
	public float height;
	public int howMuchToSpawn = 3;
	internal Color cloudColor;

	public GameObject[] ObjectsToRotate() {

		GameObject[] initialObjects = new GameObject[howMuchToSpawn];

		float x = -10;
		for( int i = 0; i < initialObjects.Length; i++) {

			initialObjects[i] = Instantiate ( cloudPrefab, new Vector3(x, 0f), Quaternion.identity) as GameObject;
			SpriteRenderer cloudRenderer = initialObjects[i].GetComponent<SpriteRenderer>();
			cloudRenderer.sprite = cloudSprite;
			cloudRenderer.color = cloudColor;
			cloudRenderer.transform.parent = cloudRotator.transform;
			cloudRenderer.transform.localPosition = new Vector3 (cloudRenderer.transform.localPosition.x, 50f);

			// Advances by the full rendered width, so each cloud touches the previous one.
			x += cloudRenderer.bounds.size.x;
		}

		return initialObjects;
	}

	void Start() {
		cloudRotator.dataSource = this;
		cloudRotator.StartRotating (PrefabComponentType.Sprite);
	}
}
