/*
 * Stores one Character value; internal, so the inspector does not serialize it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Stores;

public class ShipSelectionCharacterObjectScript : MonoBehaviour
{
    internal Character currentCharacter;
}
