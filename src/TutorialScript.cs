/*
 * Shows one child page at a time, stepping forward or back and wrapping around at either end.
 */
using UnityEngine;

public class TutorialScript : MonoBehaviour
{
    /// <summary>
    /// Starts at 0, but no child is hidden until the first navigation call, so every page keeps its
    /// scene state until then.
    /// </summary>
    private int currentTutorial;

    public void NavigationAction(NavigationButtonType type)
    {
        switch (type)
        {
            case NavigationButtonType.Next:
                currentTutorial++;
                break;

            case NavigationButtonType.Previous:
                currentTutorial--;
                break;
            }

        // For example, with 4 children, Next from index 3 gives 4, which wraps to 0. Previous from
        // 0 gives -1, which wraps to 3.
        if (currentTutorial >= transform.childCount) {
            currentTutorial = 0;
        } else if (currentTutorial < 0) {
            currentTutorial = transform.childCount -1;
        }

        for (int x = 0; x < transform.childCount; x++) {
            if (x != currentTutorial) {
                transform.GetChild(x).gameObject.SetActive(false);
            } else {
                transform.GetChild(x).gameObject.SetActive(true);
            }
        }
    }
}
