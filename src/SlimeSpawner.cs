/*
 * Hangs slime sprites on an EndlessRotator, acting as its data source and delegate.
 * ObjectsToRotate lays howMuchToSpawn copies left to right at local y 60 with random sprites and
 * gaps. On recycling, ObjectWillRotate swaps in a random sprite and ObjectDidRotate adds another
 * random gap and resets any DrippingSlime.
 */
using UnityEngine;

public class SlimeSpawner : MonoBehaviour, IEndlessRotatorDelegate, IEndlessRotatorDataSource
{

	public GameObject slimePrefab;
	public Sprite[] slimeSprites;
	public EndlessRotator slimeRotator;
	
	public float distanceX;
	
	public int howMuchToSpawn = 3;
	
	#region IEndlessRotatorDataSource implementation
	public GameObject[] ObjectsToRotate ()
	{
		GameObject[] objs = new GameObject[howMuchToSpawn];
		
		float nextX = -10f;
		
		for(int i=0;i<objs.Length;++i)
		{
			objs[i] = Instantiate(slimePrefab, new Vector3(nextX,0), Quaternion.identity) as GameObject;
			SpriteRenderer sr = objs[i].GetComponent<SpriteRenderer>();
			sr.sprite = slimeSprites[Random.Range(0, slimeSprites.Length)];
			sr.transform.parent = this.slimeRotator.transform;
			sr.transform.localPosition = new Vector3(sr.transform.localPosition.x, 60);
			
			// Each copy is pushed right by a random gap of up to distanceX.
			sr.transform.position = sr.transform.position + new Vector3(Random.Range(0, this.distanceX), 0);
			
			// The next copy starts at this one's right edge, gap included.
			nextX = sr.bounds.max.x;
		}
		
		return objs;
	}
	#endregion
	
	#region IEndlessRotatorDelegate implementation
	public void ObjectWillRotate (GameObject obj)
	{
		SpriteRenderer sr = obj.GetComponent<SpriteRenderer>();
		sr.sprite = slimeSprites[Random.Range(0, slimeSprites.Length)];
	}
	
	public void ObjectDidRotate (GameObject obj)
	{
		obj.transform.position = obj.transform.position + new Vector3(Random.Range(0, this.distanceX), 0);
		DrippingSlime ds = obj.GetComponent<DrippingSlime>();
		if (ds != null) {
			// Stops the drip and puts it back at a random local height between 30 and 55.
			ds.speed = 0;
			ds.transform.localPosition = new Vector3(ds.transform.localPosition.x, Random.Range (30f,55f));
		}
	}
	#endregion
	
	void Start ()
	{
		this.slimeRotator.dataSource = this;
		this.slimeRotator.rotatorDelegate = this;

		this.slimeRotator.StartRotating(PrefabComponentType.Sprite);
	}
}
