/*
 * Builds the endless sea and places collectibles on it. Start parses each collider text once,
 * fills inactive keg and mug pools and registers with an EndlessRotator. Every segment's curve is
 * loaded starting from lastY and returns the y where it ends, so each segment starts where the
 * previous one stopped. On recycling, a segment gets a random image and curve, the nearby y range
 * is rebuilt, and mugs or a keg may be placed on it.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelSpawner : MonoBehaviour, IEndlessRotatorDelegate, IEndlessRotatorDataSource
{
	public GameObject foamPrefab;
	//
	public GameObject seaFragment;
	public GameObject seaBottomPrefab;
	//
	public GameObject keg;
	public GameObject beerMug;
	public GameObject kegsParent;
	public GameObject beerMugsParent;
	//
	public int howOftenToSpawnKegs;
	public int howOftenToSpawnMugs;

	[System.Serializable]
	public class SeaFragmentPart
	{
		public Sprite image;
		public Sprite foamImage;
		public TextAsset colliderFile;
	}

	[System.Serializable]
	public class LevelSpawningSettings
	{
		
	}

	public int indexOfFirstWaves;
	public SeaFragmentPart[] levelObjects;
	public SeaSegmentCollider.SeaColliderMeta[] metaLevelObjects;
	int _seaSegmentsSpawned = 0, _kegsSpawned = 0, _mugsSpawned = 0;

	public EndlessRotator seaFragmentRotator;

	List<GameObject> _kegs;
	List<GameObject> _beerMugs;

	/// <summary>
	/// Pool sizes: this many mugs and kegs are created inactive in Start and reused afterwards.
	/// </summary>
	int _mugsToSpawn = 16;
	int _kegsToSpawn = 3;

	Vector3 foamFix = new Vector3(0f, 0);
	/// <summary>
	/// Y where the next segment begins; each curve load returns the y where that segment ends.
	/// </summary>
	float lastY = -3;

	public static LevelSpawner instance;

	internal float currentlyLowestY;
	internal float currentlyHighestY;

	/// <summary>
	/// Chosen in ObjectWillRotate and read by ObjectDidRotate, so the two calls must pair up for
	/// the same object in that order.
	/// </summary>
	int lastIndex = 0;

	void Awake()
	{
		// Only the first spawner stays; any later one destroys its own game object.
		if(instance == null)
			instance = this;

		else
		{
			Debug.Log("Two level Spawners");
			Destroy(gameObject);
		}
	}
	void Start()
	{
		// Parsed once; metaLevelObjects[i] belongs to levelObjects[i], so one index selects both
		// image and curve.
		metaLevelObjects = new SeaSegmentCollider.SeaColliderMeta[levelObjects.Length];

		for(int i =0 ; i < metaLevelObjects.Length; ++i)
		{
			metaLevelObjects[i] = LoadCollider(levelObjects[i].colliderFile);
		}

		_kegs = new List<GameObject>();
		_beerMugs = new List<GameObject>();

		for(int i = 0;i<_kegsToSpawn;++i)
		{
			GameObject instantiatedKeg = GameObject.Instantiate(keg);
			instantiatedKeg.transform.parent = kegsParent.transform;
			instantiatedKeg.SetActive(false);
			_kegs.Add(instantiatedKeg);
		}

		for(int i = 0;i<_mugsToSpawn;++i)
		{
			GameObject instantiatedMug = GameObject.Instantiate(beerMug);
			instantiatedMug.transform.parent = beerMugsParent.transform;
			instantiatedMug.SetActive(false);
			_beerMugs.Add(instantiatedMug);
		}

		seaFragmentRotator.dataSource = this;
		seaFragmentRotator.rotatorDelegate = this;

		seaFragmentRotator.StartRotating(PrefabComponentType.Sprite);
	}
	
	#region IEndlessRotatorDataSource implementation 
	public GameObject[] ObjectsToRotate()
	{
		// Nine initial segments, all using the indexOfFirstWaves image and curve, laid left to
		// right from x -10.
		GameObject[] objs = new GameObject[9];
		currentlyLowestY = lastY;
		currentlyHighestY = lastY;
		float nextX = -10;
		
		for(int i=0;i<objs.Length;++i)
		{
			int index = indexOfFirstWaves;
			
			objs[i] = Instantiate(seaFragment, new Vector3(nextX,0), Quaternion.identity) as GameObject;

       		
			SpriteRenderer sr = objs[i].GetComponent<SpriteRenderer>();
			sr.sprite = levelObjects[index].image;
			sr.transform.parent = this.seaFragmentRotator.transform;
			
			// The sea bottom is placed at the segment sprite's lower-left bounds corner.
			GameObject bottom = Instantiate(seaBottomPrefab, sr.bounds.min, Quaternion.identity) as GameObject;
			bottom.transform.parent = this.seaFragmentRotator.transform;
			
			SeaSegmentCollider seaScript = sr.GetComponent<SeaSegmentCollider>();
			seaScript.bottomOfSea = bottom.GetComponent<SpriteRenderer>();
			
			GameObject foam = Instantiate(foamPrefab,seaScript.transform.position + foamFix, Quaternion.identity) as GameObject;
			seaScript.seaFoam = foam.GetComponent<SpriteRenderer>();
			foam.transform.parent = seaScript.transform;
			
			lastY = seaScript.LoadColliderAndUpdateYPosition(lastY, metaLevelObjects[index],levelObjects[index].foamImage);
			// Only the first seven segments count toward the initial lowest and highest y.
			if(seaScript.curveLowestY < currentlyLowestY && i < 7)
			{
				currentlyLowestY = seaScript.curveLowestY;
			}

			if (seaScript.transform.position.y > currentlyHighestY && i < 7)
			{
				currentlyHighestY = seaScript.transform.position.y;
			}
			
			nextX += sr.bounds.size.x;
			
		}

		_seaSegmentsSpawned = 5;
		return objs;
		
	}

	/// <summary>
	/// Waiting for adding new object
	/// </summary>
	/// <param name="obj">Object.</param>
	public void ObjectWillRotate (GameObject obj)
	{
		lastIndex = Random.Range(0, levelObjects.Length);
		obj.GetComponent<SpriteRenderer>().sprite = levelObjects[lastIndex].image;
	}

	/// <summary>
	/// Add new RotatingObject
	/// </summary>
	/// <param name="obj">Object.</param>
	public void ObjectDidRotate (GameObject obj)
	{
		currentlyHighestY = currentlyLowestY;
		if(!GameManager.instance.hasSnakeCaughtUp)
		{
			// 999 acts as a ceiling any curve replaces; once the snake has caught up, the previous
			// lowest y is kept as the starting bound instead.
			currentlyLowestY = 999;
		}
		int i = 0;
		seaFragmentRotator.ForEachElement(delegate(GameObject elem)
		                                  {
			// Window relative to numberOfObjectsToLeaveBeforePlayer n: elements n to n+3 count for
			// the lowest y and elements 0 to n+4 for the highest; e.g. n = 2 uses 2..5 and 0..6.
			if(i > seaFragmentRotator.numberOfObjectsToLeaveBeforePlayer - 1 && i < seaFragmentRotator.numberOfObjectsToLeaveBeforePlayer + 4)
			{
				SeaSegmentCollider sc = elem.GetComponent<SeaSegmentCollider>();
				if(sc.curveLowestY < currentlyLowestY)
				{
					currentlyLowestY = sc.curveLowestY;
				}
			}

			if(i < seaFragmentRotator.numberOfObjectsToLeaveBeforePlayer + 5)
			{
				float curpos = elem.GetComponent<SpriteRenderer>().bounds.max.y;
				if (curpos > currentlyHighestY) {
					currentlyHighestY = curpos;
				}
			}

			++i;
		});

        _seaSegmentsSpawned++;
		SeaSegmentCollider seaSegmentCollider = obj.GetComponent<SeaSegmentCollider>();
		seaSegmentCollider.transform.position = seaSegmentCollider.transform.position + new Vector3(-0.1f, 0);
		lastY = seaSegmentCollider.LoadColliderAndUpdateYPosition(lastY, metaLevelObjects[lastIndex], levelObjects[lastIndex].foamImage);

		// Mugs need a curve of over 1300 points; e.g. 20 segments over 2 mug spawns gives 10,
		// above a threshold of 8, and then Random.Range(0, 8 / 3) passes half the time. Thresholds
		// 3 to 5 give Random.Range(0, 1), which always passes. A keg is only tried when the mug
		// branch is not taken.
		if (seaSegmentCollider.Width() > 1300 && (_mugsSpawned == 0 || _seaSegmentsSpawned / _mugsSpawned > howOftenToSpawnMugs) && Random.Range(0, howOftenToSpawnMugs / 3) == 0) {
			SpawnMugs(seaSegmentCollider);
		} else if ((_kegsSpawned == 0 || _seaSegmentsSpawned / _kegsSpawned > howOftenToSpawnKegs) && Random.Range(0, howOftenToSpawnKegs / 3) == 0) {
				SpawnKeg(seaSegmentCollider);
		}

	}

	void SpawnMugs(SeaSegmentCollider collider)
	{
		_mugsSpawned++;
		SpriteRenderer spriteRenderer = collider.GetComponent<SpriteRenderer>();
		float min = spriteRenderer.bounds.min.x, max = spriteRenderer.bounds.max.x;
		// Splits the width into sevenths starting at min + delta / 1.5; e.g. width 14 gives delta
		// 2 and mugs at min + 1.33, 3.33 and so on up to 13.33, seven in all.
		float delta = (max - min) / 7;
		// Offset above the curve: half the mug sprite's height less 0.35.
		float height = beerMug.GetComponent<SpriteRenderer>().bounds.extents.y - 0.35f;
		for (float i = min + delta / 1.5f; i < max; i += delta) {
			float y = collider.MinY(i) + height;
			SeaSegmentCollider.CollisionPoint point = collider.GetCollisionPoint(i);
			int index = 0;
			// Reuses the first inactive mug; if none is free, that spot stays empty.
			while (index < _beerMugs.Count) {
				if (!_beerMugs[index].activeInHierarchy) {
					_beerMugs[index].SetActive(true);
					_beerMugs[index].transform.position = new Vector3(i, y);

					_beerMugs[index].transform.rotation = Quaternion.FromToRotation(Vector2.right, point.direction);
					break;
				}
				++index;
            }
		}
	}

	void SpawnKeg(SeaSegmentCollider collider)
	{
		_kegsSpawned++;
		SpriteRenderer spriteRenderer = collider.GetComponent<SpriteRenderer>();
		float center = spriteRenderer.bounds.center.x;
		float height = beerMug.GetComponent<SpriteRenderer>().bounds.extents.y - 0.35f;
		float y = collider.MinY(center) + height;
		
		SeaSegmentCollider.CollisionPoint point = collider.GetCollisionPoint(center);
		
		int index = 0;
		while (index < _kegs.Count) {
			if (!_kegs[index].activeInHierarchy) {
				_kegs[index].SetActive(true);
				_kegs[index].transform.position = new Vector3(center, y);
				
				_kegs[index].transform.rotation = Quaternion.FromToRotation(Vector2.right, point.direction);
				break;
			}
			++index;
		}
	}
	
	/// <summary>
	/// Parses a collider text: line one is height then point count, and each later line with
	/// exactly three space-separated integers gives a point whose y is the first and whose
	/// direction is (third, second), stored at line index minus one. Lines of any other length,
	/// such as an empty trailing line, are skipped.
	/// </summary>
	private SeaSegmentCollider.SeaColliderMeta LoadCollider(TextAsset curveMeta)
	{
		SeaSegmentCollider.SeaColliderMeta result = new SeaSegmentCollider.SeaColliderMeta();
		
		string[] lines = curveMeta.text.Split('\n');
		int maxY = 0;
		
		for(int i =0;i<lines.Length;++i)
		{
			string[] partString = lines[i].Split(' ');
			
			if(i==0)
			{
				int count = System.Convert.ToInt32(partString[1]);
				result.collider = new SeaSegmentCollider.CollisionPoint[count];
				result.height = System.Convert.ToInt32(partString[0]);
			}
			else if(partString.Length == 3)
			{
				
				SeaSegmentCollider.CollisionPoint point = new SeaSegmentCollider.CollisionPoint();
				point.y = System.Convert.ToInt32(partString[0]);

				if (point.y > maxY) {
					maxY = point.y;
				}

				point.direction = new Vector2(System.Convert.ToInt32(partString[2]) , System.Convert.ToInt32(partString[1]));
				
				result.collider[i-1] = point;
			}
		}

		result.maxY = maxY;

		return result;
	}
	#endregion 

}
