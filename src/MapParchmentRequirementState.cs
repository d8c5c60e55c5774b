/*
 * Holds the done and not-done sprites a requirement checkbox switches between.
 */
using UnityEngine;

public class MapParchmentRequirementState : MonoBehaviour
{
    public Sprite done;
    public Sprite notDone;
}
