// Stand-in for the sprite-masking plug-in (SpriteMask, SpriteMaskingComponent). Nothing is drawn
// here, so updating a hierarchy's masks has nothing to do.
using UnityEngine;

public class SpriteMask : MonoBehaviour
{
	public static void updateFor(Transform t)
	{
	}
}

public class SpriteMaskingComponent : MonoBehaviour
{
	public SpriteMask owner;
}
