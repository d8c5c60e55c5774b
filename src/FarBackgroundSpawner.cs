/*
 * Builds four far background sprites from x -25, side by side at local height -2 under
 * backgroundRotator. It then gives each recycled one a new random sprite before it moves.
 */
using UnityEngine;

public class FarBackgroundSpawner : MonoBehaviour, IEndlessRotatorDelegate, IEndlessRotatorDataSource {

	public Sprite[] backgrounds;
	public EndlessRotator seaRotator;
	public EndlessRotator backgroundRotator;
	public GameObject backgroundPrefab;

	void Start () {

		backgroundRotator.dataSource = this;
		backgroundRotator.rotatorDelegate = this;
		backgroundRotator.StartRotating (PrefabComponentType.Sprite);
	}

	public GameObject[] ObjectsToRotate() {

		GameObject[] initialObjects = new GameObject[4];

		float x = -25f;

		for (int i = 0; i< initialObjects.Length; i++) {

			initialObjects[i] = Instantiate (backgroundPrefab, new Vector3(x, 0)
				, Quaternion.identity) as GameObject;
			SpriteRenderer backRenderer = initialObjects[i].GetComponent<SpriteRenderer>();
			// Random picks may repeat here, unlike the near background.
			backRenderer.sprite = backgrounds[Random.Range(0, backgrounds.Length)];

			// Moves the sprite right by half its width.
			backRenderer.transform.position += new Vector3 (backRenderer.bounds.extents.x, 0f);
			backRenderer.transform.parent = backgroundRotator.transform;

			backRenderer.transform.localPosition = new Vector3(backRenderer.transform.localPosition.x, -2f);

			// Edge to edge, with no gap.
			x += backRenderer.bounds.size.x;
		}

		return initialObjects;
	}

	public void ObjectDidRotate(GameObject obj) {
	}

	public void ObjectWillRotate(GameObject obj) {
		obj.GetComponent<SpriteRenderer>().sprite = backgrounds[Random.Range(0, backgrounds.Length)];
	}
}
