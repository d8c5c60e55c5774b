using UnityEngine;

/// <summary>
/// Holds an inspector-set list of Character values.
/// </summary>
public class MenuCharacterContainer : MonoBehaviour
{
    public Character[] characters;
}
