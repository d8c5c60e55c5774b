/*
 * Tiles six sea background copies for an EndlessRotator, registering only as its data source. Each
 * copy gets seaBackgroundSprite and seaMask as its masking owner, and SpriteMask.updateFor applies
 * the mask; ObjectDidRotate reapplies it to a given object.
 */
using UnityEngine;

public class SeaBackgroundSpawner : MonoBehaviour, IEndlessRotatorDataSource {

	public GameObject seaBackgroundPrefab;
	public EndlessRotator  seaBackgroundRotator;
	public SpriteMask seaMask;

	public Sprite seaBackgroundSprite;

	void Start () {
		this.seaBackgroundRotator.dataSource = this;	
		this.seaBackgroundRotator.StartRotating(PrefabComponentType.Sprite);								
	}
	
	#region IEndlessRotatorDataSource implementation
	
	public GameObject[] ObjectsToRotate ()
	{
		GameObject[] objs = new GameObject[6];
		
		float nextX = -550.00F;
		
		for(int i=0;i<objs.Length;++i){
			objs[i] = Instantiate(seaBackgroundPrefab, new Vector3(nextX, -20), Quaternion.identity) as GameObject;
			SpriteRenderer sr = objs[i].GetComponent<SpriteRenderer>();
			// Shifts by half the bounds so a centered sprite's lower-left corner lands on the
			// spawn point.
			sr.transform.position = sr.transform.position + new Vector3(sr.bounds.extents.x, sr.bounds.extents.y);
			
			sr.transform.parent = this.seaBackgroundRotator.transform;
			// After parenting, local y is fixed at 1 while x keeps the world placement.
			sr.transform.localPosition = new Vector3(sr.transform.localPosition.x, 1);
			
			sr.sprite = this.seaBackgroundSprite;
			sr.GetComponent<SpriteMaskingComponent>().owner = seaMask;
			
			SpriteMask.updateFor(sr.transform);
			
			// The next copy starts at this copy's right edge.
			nextX += sr.bounds.size.x;
			
		}	
		
		return objs;
	}
	
	#endregion
	
	#region IEndlessRotatorDelegate implementation
	
	public void ObjectWillRotate (GameObject obj)
	{
		
	}
	
	public void ObjectDidRotate (GameObject obj)
	{
		SpriteMask.updateFor(obj.transform);
	}
	
	#endregion
}
