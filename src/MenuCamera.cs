/*
 * Holds the shop, options and highscore screens, with a helper that hides all three.
 */
using UnityEngine;

public class MenuCamera : MonoBehaviour {
    
	public GameObject shopScreen;
	public GameObject optionsScreen;
	public GameObject highscoreScreen;

	private void DeactivateAllScreens() {
		shopScreen.SetActive(false);
		optionsScreen.SetActive(false);
		highscoreScreen.SetActive(false);
	}

}
