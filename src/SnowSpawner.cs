/*
 * Feeds an EndlessRotator with howMuchToSpawn copies of snowPrefab as its data source, started in
 * particle-system mode and parented under the rotator.
 */
using UnityEngine;

public class SnowSpawner : MonoBehaviour, IEndlessRotatorDataSource {

	public GameObject snowPrefab;
	public EndlessRotator snowRotator;
	public float height;
	public int howMuchToSpawn = 2;

	void Start ()
	{
		this.snowRotator.dataSource = this;

		this.snowRotator.StartRotating(PrefabComponentType.ParticleSystem);
	}
	
	public GameObject[] ObjectsToRotate()
	{
		GameObject[] objs = new GameObject[howMuchToSpawn];
		
		float nextX = -10f;
		
		for(int i=0;i<objs.Length;++i)
		{
			// Turned 90 degrees about x at world y 43; copies step 200 apart starting from x -10.
			objs[i] = Instantiate(snowPrefab, new Vector3(nextX, 43), Quaternion.identity * Quaternion.Euler(90,0,0)) as GameObject;
			objs[i].transform.parent = this.snowRotator.transform;
			nextX += 200;

}
		
		return objs;
		
	}
}
