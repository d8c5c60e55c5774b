/*
 * Deactivates its own game object whenever TurnOff is invoked by name.
 */
using UnityEngine;

public class PopupWithAnimation : MonoBehaviour
{
    void TurnOff()
    {
        gameObject.SetActive(false);
    }
}
