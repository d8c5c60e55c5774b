/*
 * Holds one sea segment's height curve and answers surface queries. LoadColliderAndUpdateYPosition
 * must run first: it stores the curve, places the segment at the given y, sizes the sea bottom,
 * sets the foam and returns the end height. GetCollisionPoint maps a world x to a curve column,
 * and MinY turns that column into a world y.
 */
using UnityEngine;

public class SeaSegmentCollider : MonoBehaviour 
{
	public class CollisionPoint
	{
		/// <summary>
		/// Pixel distance down from the top of the segment image at one column.
		/// </summary>
		public int y;
		public Vector2 direction;
	}

	public class SeaColliderMeta
	{
		public CollisionPoint[] collider;
		public int maxY, height;
	}

	public CollisionPoint[] levelCollider;
	public float curveLowestY;
	internal SpriteRenderer bottomOfSea;
	internal SpriteRenderer seaFoam;

    SpriteRenderer seaSR;
	int pixelHeight;

	// Use this for initialization
	void Start () {
		this.seaSR = this.GetComponent<SpriteRenderer>();
	}

	/// <summary>
	/// Counts curve columns, not world units.
	/// </summary>
	public int Width() {
		return this.levelCollider.Length;
	}

	public float LoadColliderAndUpdateYPosition(float beginY, SeaColliderMeta meta, Sprite foamSprite)
	{

		levelCollider = meta.collider;
		pixelHeight = meta.height;
		int maxY = meta.maxY;

		seaSR = this.GetComponent<SpriteRenderer>();

		int firstY = levelCollider[0].y;
		int lastY = levelCollider[levelCollider.Length - 1].y;

		float absFirstY = (float) firstY / pixelHeight;
		float absLastY = (float) lastY / pixelHeight;
		float absMaxY = (float) maxY / pixelHeight;

		float seaHeight = this.seaSR.bounds.size.y;
		float seaY = beginY;

		this.transform.position = new Vector3(this.transform.position.x, seaY, transform.position.z);

		// E.g. pixelHeight 100, first y 20, last y 50, sea height 5 and beginY 0 give -1.5, so the
		// next segment starts 1.5 lower.
		float result = seaY + seaHeight*(absFirstY - absLastY);
		curveLowestY = seaY + seaHeight * (absFirstY - absMaxY);

		this.bottomOfSea.transform.localScale = this.bottomOfSea.transform.localScale * (seaSR.bounds.size.x / bottomOfSea.bounds.size.x);
		this.bottomOfSea.transform.position = this.seaSR.bounds.min;

		this.seaFoam.sprite = foamSprite;

		return result;
	}

	public CollisionPoint GetCollisionPoint(float pos)
	{
		float width = seaSR.bounds.size.x;
		float min = seaSR.bounds.min.x;

		pos -= min;

		// Scales the offset to a column and rounds; e.g. width 10, 200 columns and x 5 past the
		// left edge give 100. The Min keeps the right edge in range.
		int ind = System.Convert.ToInt32(pos / width * levelCollider.Length);

		ind = System.Math.Min(ind, levelCollider.Length - 1);

		return levelCollider[ind];

	}

	public float MinY(float pos)
	{
		CollisionPoint point = GetCollisionPoint(pos);

		float min = seaSR.bounds.min.x;

		pos -= min;

		float scale = seaSR.bounds.size.y;

		float patternMax = seaSR.bounds.max.y;

		return patternMax - point.y * 1.0f / pixelHeight * scale;

	}

}
