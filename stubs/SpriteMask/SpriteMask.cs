// Stand-in for the sprite-masking plug-in (SpriteMask, SpriteMaskingComponent). Nothing is drawn
// here: updating a hierarchy only records, on each of its masked sprites, the mask it was last
// updated for.
using UnityEngine;

public class SpriteMask : MonoBehaviour
{
	public static void updateFor(Transform t)
	{
		if (t == null)
		{
			return;
		}
		foreach (SpriteMaskingComponent component in t.GetComponentsInChildren<SpriteMaskingComponent>(true))
		{
			component.appliedMask = component.owner;
		}
	}
}

public class SpriteMaskingComponent : MonoBehaviour
{
	public SpriteMask owner;

	// The owner at the last updateFor that reached this component.
	internal SpriteMask appliedMask;
}
