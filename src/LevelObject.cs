/*
 * Per-level art settings: sky prefab, sea and fog sprites, snow and leaves particles, cloud tint
 * and background sprites, tagged by Level.
 */
using UnityEngine;

public enum Level { GreenHills, Shipwreck, SnowyPeaks, IceAge, LandOfFire, Serpent, None }

public class LevelObject : MonoBehaviour {
	public GameObject skyPrefab;
	public Sprite seaImage;
	public Sprite fogImage;
	public ParticleSystem snow;
	public ParticleSystem leaves;
	public Color cloudsColor = Color.white;
	public Sprite[] closeBackgrounds, farBackgrounds;
	public Level levelName;
}
