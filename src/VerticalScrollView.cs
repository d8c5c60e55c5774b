using UnityEngine;

/// <summary>
/// Vertical drag list with flick inertia. It moves the grandchild transform and clamps its local y
/// to the range 0 to maxOffset.
/// </summary>
public class VerticalScrollView : MonoBehaviour {
	public Camera viewCamera;
	/// <summary>
	/// cellSize is the height of one list cell in the grandchild's local units. It turns y into a
	/// cell index.
	/// </summary>
	public float maxOffset, cellSize;
	/// <summary>
	/// -1 means no finger or mouse owns the view. Only the owner's events move it.
	/// </summary>
	private int _touchID = -1;
	private Transform _offset;
	private Vector3 previousPosition;
	/// <summary>
	/// Units per second along y. While the view is not held it is multiplied by 0.97 each frame, so
	/// at 60 fps about 16% is left after one second.
	/// </summary>
	private float velocity;
	
	// Use this for initialization
	void Start () {
	    // Requires the hierarchy self → first child → first child. Otherwise GetChild throws.
	    _offset = transform.GetChild(0).GetChild(0);
	}
	
	// Update is called once per frame
	void Update () {
        // Handle the input:
        for (int i = 0; i < Input.touchCount; ++i)
        {
            Touch touch = Input.GetTouch(i);
            HandleTouch(touch.fingerId, touch.phase, touch.position);
        }
        // The mouse uses ID 9 so it goes through the same owner check as touches. Only one mouse
        // phase is sent per frame, with Down first.
        if (Input.GetMouseButtonDown(0))
        {
            HandleTouch(9, TouchPhase.Began, Input.mousePosition);
        }
        else if (Input.GetMouseButtonUp(0))
        {
            HandleTouch(9, TouchPhase.Ended, Input.mousePosition);
        }
        else if (Input.GetMouseButton(0))
        {
            HandleTouch(9, TouchPhase.Moved, Input.mousePosition);
        }
        // Apply velocity if nothing is being touched
        if (_touchID == -1)
        {
            // Decrease velocity:
            velocity *= 0.97f;
            // Apply velocity
            SetOffset(_offset.localPosition + new Vector3(0f, velocity * Time.deltaTime));
        }
	}
	// Handles all touch based input
    private void HandleTouch(int fingerId, TouchPhase phase, Vector2 cameraPos)
    {
        // If nothing is being touched
        if (_touchID == -1)
        {
            // Check for touch down event
            if (phase == TouchPhase.Began)
            {
                // Get position in world
                Vector3 worldPos = viewCamera.ScreenToWorldPoint(cameraPos);
                // Raycast at that position
                RaycastHit2D hit = Physics2D.Raycast(worldPos, Vector2.zero);
                // A zero-direction ray hits only colliders at that point. A drag starts only on
                // this object's own collider.
                GameObject obj = hit.collider != null ? hit.transform.gameObject : null;
                // Check if this view was hit
                if (obj == gameObject)
                {
                    // Set this as the current input ID
                    _touchID = fingerId;
                    // Save values
                    previousPosition = worldPos;
                    // A new grab cancels any remaining inertia.
                    velocity = 0f;
                }
            }
        }
        // Check if the current finger ID is controlling this view
        else if (_touchID == fingerId)
        {
            // Get world position
            Vector3 worldPos = viewCamera.ScreenToWorldPoint(cameraPos);
            // Get offset:
            Vector3 offset = worldPos - previousPosition;
            // Save position
            previousPosition = worldPos;
            // Save the velocity
            velocity = offset.y / Time.deltaTime;
            // Move the offset
            SetOffset( _offset.localPosition + new Vector3(0f, offset.y));
            // Check for touch up event
            if (phase == TouchPhase.Ended)
            {
                // Clear current ID
                _touchID = -1;
            }
        }
    }

	// Empties the scroll view:
	public void EmptyScrollView () {
	
		 // If the offset is not null:
        if (_offset != null)
        {
            // Kill all children:
            for (int i = 0; i < _offset.childCount; ++i)
            {
                // Destroy takes effect at the end of the frame, so childCount and the indices stay
                // the same during this loop.
                Destroy(_offset.GetChild(i).gameObject);
            }
            // Reset offset
            _offset.localPosition = Vector3.zero;
        }
	}
	// Sets the current offset
    public void SetOffset(Vector3 newOffset)
    {
        // Save old position
        Vector3 previousOffset = _offset.localPosition;
        // Set new offset
        _offset.localPosition = newOffset;
        // Clamp local position
        if (_offset.localPosition.y < 0.0f)
        {
            // The clamp also sets z to 0.
            _offset.localPosition = new Vector3(_offset.localPosition.x, 0.0f);
        }
        else if (_offset.localPosition.y > maxOffset)
        {
            _offset.localPosition = new Vector3(_offset.localPosition.x, maxOffset);
        }
        // Calculate offsets
        int prevOffset = (int)(previousOffset.y / cellSize);
        // Truncating division gives a cell index, for example y 2.5 with cellSize 1 is cell 2.
        int newOffsetInt = (int)(_offset.localPosition.y / cellSize);
        // Check if we have enough colums
        if (_offset.childCount > prevOffset && _offset.childCount > newOffsetInt)
        {
            // Check that the offset has actually been changed
            if (newOffsetInt != prevOffset)
            {
                // We're scrolling up if the previous offset is bigger than the new offset
                bool up = newOffsetInt < prevOffset;
                // Clamped start and end
                int start = Mathf.Min(newOffsetInt, prevOffset);
                // Cells in the range start to end, end not included, are activated when the index
                // went down and deactivated when it went up.
                int end = Mathf.Max(newOffsetInt, prevOffset);
                // Loop through all cells in the offset and activate/deavtivate them
                for (int i = start; i < end; ++i)
                {
                    // Get the cell at that index:
                    _offset.GetChild(i).gameObject.SetActive(up);
                }
            }
        }
    }

}
