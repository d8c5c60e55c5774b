/*
 * Drives the main orthographic camera after each frame's updates. Before kick-off it only resets
 * the ship sprites' rotation. On game over, while the snake ship is active, it grows the view to
 * span the snake ship and head and drifts toward their midpoint. Otherwise it keeps the view's
 * bottom edge near the lowest spawned ground and the ship near the left side. The sky is rescaled
 * along with the camera size.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour {
	public Transform sky;
	public Transform shipTrans;
	public Transform snakeHead;
	public Transform snakeShip;
	public ShipCollider shipCollider;
	public EndlessRotator seaRotator;
	public GameObject shipWheel;
	public GameObject levelManager;
	public GameObject shipSprites;

	public float smallestCameraSize;
	public float biggestCameraSize;
	public float smallestXOffset;
	public float biggestXOffset;

	private float offset;
	private float _bottom = -3.0f;		// initial bottom position of camera
	private float _lead = 2.5f;		// the offset between ship and camera(basically the middle position).
	private float _above = 3.5f;		// from the middle position to the boundary of camera.

	public float offsetPercentFor16_9 = 0.15f;		// offset percent for aspect being 2.0/16_9;
	private float originAspect = 2.0f / 1.125f;

	void Start () {
		// With offsetPercentFor16_9 0.15 at aspect 2.0, offset is 0.15 / 2 * 1.778 ≈ 0.133.
		offset = offsetPercentFor16_9 / Camera.main.aspect * originAspect;
        SetUpForBeginning();
	}
	void LateUpdate () {
		// Recomputed every frame so that aspect changes take effect.
		offset = offsetPercentFor16_9 / Camera.main.aspect * originAspect;
		if(!LevelBeginning.wasShipKickedOff) {
			shipSprites.transform.rotation = Quaternion.identity;
		}
		else if(GameManager.instance.isGameOver) {
			if(snakeShip.gameObject.activeInHierarchy){
				float bottomPosDownTarget = Mathf.Max(LevelSpawner.instance.currentlyLowestY, snakeHead.position.y + 1);
				// Closes 2% of the gap each frame.
				_bottom += 0.02f * (bottomPosDownTarget - _bottom);
				// follow the ship
				float smooth = 0.03f;
				float sizeTarget = Camera.main.orthographicSize + smooth * 
					(snakeShip.position.y - snakeHead.position.y + 2 - Camera.main.orthographicSize); 
				// Size never drops below 8.
				sizeTarget = Mathf.Max(sizeTarget, 8);
				Camera.main.orthographicSize = sizeTarget; 
				// Keeps the sky's scale direction, with magnitude 2 at smallestCameraSize.
				sky.localScale = sky.localScale.normalized * 2.0f * sizeTarget / smallestCameraSize;

				Vector3 target = Vector3.Lerp(transform.position, (snakeHead.position + snakeShip.position)/2, 0.05f);
				target.z = -10;
				transform.position = target;
			}
		}
		else {
			float bottomPosDownTarget = LevelSpawner.instance.currentlyLowestY - 1;
			_bottom += 0.01f * (bottomPosDownTarget - _bottom);

			// Half the height from _bottom up to _above over the ship, since orthographicSize is
			// half the view height.
			float sizeTarget = (shipTrans.position.y + _above - _bottom) / 2;
			sizeTarget = Mathf.Max(sizeTarget, smallestCameraSize);
			Camera.main.orthographicSize = sizeTarget;	
			sky.localScale = sky.localScale.normalized * 2.0f * sizeTarget / smallestCameraSize;

			// The ship sits offset of the width from the left edge; size 5, aspect 1.778, offset
			// 0.15 gives lead ≈ 6.22.
			_lead = sizeTarget * 2 * Camera.main.aspect * (0.5f - offset);
			// Placing the centre at _bottom + size puts the lower edge at _bottom.
			transform.position = new Vector3(shipTrans.position.x + _lead, _bottom + sizeTarget, -10);
		}
	}

	private void SetUpForBeginning() {
		// Snaps straight to the current sea segment instead of easing.
		_bottom = seaRotator.GetCurrentObject().GetComponent<SeaSegmentCollider>().curveLowestY - 1;

		float sizeTarget = (shipTrans.position.y + _above - _bottom) / 2;
		sizeTarget = Mathf.Max(sizeTarget, smallestCameraSize);
		Camera.main.orthographicSize = sizeTarget;	
		sky.localScale = sky.localScale.normalized * 2.0f * sizeTarget / smallestCameraSize;

		_lead = sizeTarget * 2 * Camera.main.aspect * (0.5f - offset);
		transform.position = new Vector3(shipTrans.position.x + _lead, _bottom + sizeTarget, -10);
	}
}
