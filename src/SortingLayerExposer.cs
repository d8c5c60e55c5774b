/*
 * Puts this mesh on its parent sprite's sorting layer one order higher, so it draws above it; also
 * runs in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SortingLayerExposer: MonoBehaviour {

	// Use this for initialization
	void Awake () 
	{
		GetComponent<MeshRenderer>().sortingLayerName = transform.parent.GetComponent<SpriteRenderer>().sortingLayerName;
		GetComponent<MeshRenderer>().sortingOrder = transform.parent.GetComponent<SpriteRenderer>().sortingOrder + 1;
	}
	
}
