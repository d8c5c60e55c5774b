/*
 * Scales this object by the camera's aspect over 16:9; e.g. a 4:3 screen gives 0.75.
 */
using UnityEngine;

public class ScaleForAspectRatio : MonoBehaviour 
{
	public const float aspectForNormalScale = 16f/9;

	void Start () 
	{
		float currentAspect = Camera.main.aspect;
		transform.localScale = Vector3.one * currentAspect / aspectForNormalScale;
	}
}
