/*
 * Recycles a fixed set of objects endlessly to the right as the ship advances. StartRotating links
 * the data source's objects into a ring and marks as actual the first object whose right edge the
 * ship has not passed. Update then recycles whenever the ship passes actual's right edge. Each
 * recycle moves the leftmost object just after the rightmost and tells the optional delegate
 * before and after.
 */
using UnityEngine;

public enum PrefabComponentType { Sprite, ParticleSystem, MultipleSprites }

public interface IEndlessRotatorDataSource
{
	GameObject[] ObjectsToRotate();
}

public interface IEndlessRotatorDelegate
{
	void ObjectWillRotate(GameObject obj);
	void ObjectDidRotate(GameObject obj);
}

public class EndlessRotator : MonoBehaviour {

	public Transform ship;
	public IEndlessRotatorDataSource dataSource;
	public IEndlessRotatorDelegate rotatorDelegate;
	public PrefabComponentType prefabType;
	public int numberOfObjectsToLeaveBeforePlayer = 1;

	/// <summary>
	/// first is the leftmost object and last the rightmost; once the ring is closed, last.next is
	/// first.
	/// </summary>
	private GameObjectList first;
	private GameObjectList last;

	private GameObjectList actual;

	private class GameObjectList {

		public GameObject obj;
		public GameObjectList next;

	}

	private float actualRightX;

	/// <summary>
	/// Until this holds, RotateOne moves nothing, so the objects behind actual stay in place.
	/// </summary>
	private bool didSatisfyNOTLBP;
	private bool didStart;

	public void UpdateActualX(float deltaX) {
		actualRightX += deltaX;
	}
	
	void Update () {

		// A loop rather than an if, so a large jump of the ship recycles several objects in one
		// frame; this uses the prefabType field, not the value passed to StartRotating.
		while (didStart && ship.position.x > actualRightX && !GameManager.instance.isGameOver) {

			RotateOne (prefabType);
			actual = actual.next;
			actualRightX = CalculateRightEdge (prefabType, actual.obj);
		}
	}

	public void StartRotating(PrefabComponentType prefabType) {

		GameObject[] initialObjects = dataSource.ObjectsToRotate ();

		GameObjectList firstObjList = new GameObjectList();
		firstObjList.obj = initialObjects [0];
		
		// Counts the nodes before actual. With the ship at x 0 and right edges -5, 10, 25: the
		// first pass counts the -5 object, and the second sets actual to the 10 object, giving 1.
		int countToNOTLBP = 0;
		first = firstObjList;

		for (int i = 1; i < initialObjects.Length; i++) {

			GameObjectList objList = new GameObjectList();
			objList.obj = initialObjects[i];
			objList.next = null;

			// Each pass tests the previous node, so the last object is never tested; it becomes
			// actual only as the fallback below.
			float objRightX = CalculateRightEdge(prefabType, firstObjList.obj);
			if(actual == null) {
				if(ship.position.x <= objRightX) {
					actual = firstObjList;
				}
			}

			firstObjList.next = objList;
			firstObjList = objList;

			if(actual == null) {
				countToNOTLBP++;
			}
		}
		
		last = firstObjList;
		last.next = first;

		if(actual == null) {
			actual = last;
		}

		if (countToNOTLBP == numberOfObjectsToLeaveBeforePlayer) {
			didSatisfyNOTLBP = true;
		} else {
			didSatisfyNOTLBP = false;
		}

		actualRightX = CalculateRightEdge (prefabType, actual.obj);

		didStart = true;
	}

	public delegate void Iterate(GameObject g);

	/// <summary>
	/// Visits each object once, starting at first; this needs StartRotating to have run.
	/// </summary>
	public void ForEachElement(Iterate iter) {
	
		GameObjectList curr = first;
		iter (curr.obj);
		curr = curr.next;
		while(curr != first) {
			iter(curr.obj);
			curr = curr.next;
		}
	}

	public GameObject GetCurrentObject() {
		return actual.obj;
	}

	public GameObject GetObjectAtXPos(float x) {
		GameObjectList curr = actual;

		// Searches the ring from actual onward; the node just before actual is not tested and is
		// returned when no earlier object spans x.
		while( curr.next != actual) {
			if(x >= CalculateLeftEdge(prefabType, curr.obj) && x <= CalculateRightEdge(prefabType, curr.obj)) {
					return curr.obj;
			}
			curr = curr.next;
		}
		return curr.obj;
	}
	
	private void RotateOne(PrefabComponentType prefabType) {

		// Counts the nodes from first up to actual before Update advances actual.
		if (!didSatisfyNOTLBP) {

			GameObjectList curr = first;
			int countToNOTLBP = 0;

			while(curr != actual) {
				countToNOTLBP++;
				curr = curr.next;
			}

			if(countToNOTLBP == numberOfObjectsToLeaveBeforePlayer) {
				didSatisfyNOTLBP = true;
			}
		}

		if (didSatisfyNOTLBP) {
						
			GameObject firstObj = first.obj;
			GameObject lastObj = last.obj;

			// Both ends move together: last.next was the old first, so the moved object becomes
			// the new last.
			first = first.next;
			last = last.next;

			if(rotatorDelegate != null) {
				rotatorDelegate.ObjectWillRotate(firstObj);
			}
			// A last object at x 10 with width 8 puts the moved object at x 18.
			firstObj.transform.position = lastObj.transform.position
				 + new Vector3 ( CalculateWidth(prefabType, lastObj), 0f);

			if(rotatorDelegate != null) {
				rotatorDelegate.ObjectDidRotate(firstObj);
			}
		}
	}

	private float CalculateRightEdge(PrefabComponentType prefabType, GameObject prefab) {
		switch(prefabType) {
		case PrefabComponentType.Sprite: 
			return prefab.GetComponent<SpriteRenderer>().bounds.max.x;
		// Particle systems count as 200 wide, centered on their position.
		case PrefabComponentType.ParticleSystem: 
			return prefab.transform.position.x + 100;
		case PrefabComponentType.MultipleSprites:
			// Takes the furthest extent over the root renderer and, recursively, over each child
			// that has a SpriteRenderer.
			SpriteRenderer renderer = prefab.GetComponent<SpriteRenderer>();
			float max = renderer.bounds.max.x;
			for ( int i = 0; i < prefab.transform.childCount; i++) {
				Transform child = prefab.transform.GetChild(i);
				renderer = child.GetComponent<SpriteRenderer>();
				if( renderer != null) {
					max = Mathf.Max(max, CalculateRightEdge(prefabType, child.gameObject));
				}
			}
			return max;
		}
		return -1f;
	}
	private float CalculateLeftEdge(PrefabComponentType prefabType, GameObject prefab) {
		switch(prefabType) {
		case PrefabComponentType.Sprite: 
			return prefab.GetComponent<SpriteRenderer>().bounds.min.x;
		case PrefabComponentType.ParticleSystem: 
			return prefab.transform.position.x - 100;
		case PrefabComponentType.MultipleSprites:
			SpriteRenderer renderer = prefab.GetComponent<SpriteRenderer>();
			float max = renderer.bounds.min.x;
			for ( int i = 0; i < prefab.transform.childCount; i++) {
				Transform child = prefab.transform.GetChild(i);
				renderer = child.GetComponent<SpriteRenderer>();
				if( renderer != null) {
					max = Mathf.Min(max, CalculateLeftEdge(prefabType, child.gameObject));
				}
			}
			return max;
		}
		return -1f;
	}

	public float CalculateWidth(PrefabComponentType prefabType, GameObject prefab) {
		switch(prefabType) {
		case PrefabComponentType.Sprite: 
			return prefab.GetComponent<SpriteRenderer>().bounds.size.x;
		case PrefabComponentType.ParticleSystem: 
			return 200f;
		case PrefabComponentType.MultipleSprites:
			return CalculateRightEdge(prefabType, prefab) - CalculateLeftEdge(prefabType, prefab);
		}
		return -1f;
	}
}
