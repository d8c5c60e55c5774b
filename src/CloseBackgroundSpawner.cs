/*
 * Supplies and restyles the near background sprites: Start makes this object both data source and
 * delegate of backgroundRotator. The rotator then pulls the first objects from ObjectsToRotate and
 * calls the two delegate methods around each recycle. seaRotator must already be started, because
 * ObjectsToRotate reads its current object.
 */
using UnityEngine;

public class CloseBackgroundSpawner : MonoBehaviour, IEndlessRotatorDelegate, IEndlessRotatorDataSource {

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

		GameObject[] initialObjects = new GameObject[5];

		float x = -15f;

		for (int i = 0; i< initialObjects.Length; i++) {

			SeaSegmentCollider seaPoint = seaRotator.GetObjectAtXPos(x).GetComponent<SeaSegmentCollider>();

			float y = seaPoint.curveLowestY;
			initialObjects[i] = Instantiate (backgroundPrefab, new Vector3(x, y)
				, Quaternion.identity) as GameObject;

			SpriteRenderer backRenderer = initialObjects[i].GetComponent<SpriteRenderer>();

			int spawnIndex = Random.Range(0, backgrounds.Length);
			// Rerolls until the pick differs from the previous one, so the same sprite never shows
			// twice in a row; the starting value 999 lets the first pick through.
			while(spawnIndex == lastSpawnIndex) {
				spawnIndex = Random.Range(0, backgrounds.Length);
			}
			lastSpawnIndex = spawnIndex;
			backRenderer.sprite = backgrounds[spawnIndex];

			backRenderer.transform.parent = backgroundRotator.transform;

			// Local height is set to -2 under the rotator, replacing the y read from the sea
			// segment.
			backRenderer.transform.localPosition = new Vector3(backRenderer.transform.localPosition.x, -2f);

			// The next background starts past this one's right edge, plus a random gap of 0 to 20.
			x = backRenderer.bounds.max.x + Random.Range(0f, 20f);
		}

		return initialObjects;
	}

	private int lastSpawnIndex = 999;

	public void ObjectDidRotate(GameObject obj) {
		// The rotator has just placed obj flush after the last object; this adds the same random 0
		// to 20 gap and keeps the height at -2.
		obj.transform.localPosition = new Vector3(obj.transform.localPosition.x + Random.Range(0f, 20f), -2f);
	}

	public void ObjectWillRotate(GameObject obj) {

		int spawnIndex = Random.Range(0, backgrounds.Length);
		while(spawnIndex == lastSpawnIndex) {
			spawnIndex = Random.Range(0, backgrounds.Length);
		}
		lastSpawnIndex = spawnIndex;
		obj.GetComponent<SpriteRenderer>().sprite = backgrounds[spawnIndex];
	}
}
