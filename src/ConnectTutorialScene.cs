/*
 * Hands its first child to the scene's MenuTutorialButton as that button's tutorial screen.
 */
using UnityEngine;

public class ConnectTutorialScene : MonoBehaviour {

	// Use this for initialization
	void Start () {

        FindObjectOfType<MenuTutorialButton>().tutorialScreen = transform.GetChild(0).gameObject;
    }

}
