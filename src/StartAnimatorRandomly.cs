/*
 * Enables this object's Animator after a random 0 to 5 second delay from Start, so copies begin
 * animating out of step.
 */
using UnityEngine;
using System.Collections;

public class StartAnimatorRandomly : MonoBehaviour {	
	

	// Use this for initialization
	void Start () {
		StartCoroutine (StartAnimatorAfterRandomSeconds ());
	
	}

	
	IEnumerator StartAnimatorAfterRandomSeconds ()
	{
		yield return new WaitForSeconds (Random.Range (0f, 5f));

		GetComponent<Animator>().enabled = true;
	}

}
