/*
 * Routes touch and mouse input to UIButton and ShipSwap components. Each frame it raycasts each
 * touch point into 2D physics through the UI camera, then sends down, up or cancel calls. It
 * remembers which button each finger pressed, so a release clicks only that same button, and a
 * release anywhere else cancels it. Only one ShipSwap drag is tracked at a time, shared across all
 * fingers.
 */
using UnityEngine;

public class ButtonTouchHandler : MonoBehaviour
{
    /// <summary>
    /// The newest handler wins: Start destroys the previous instance's GameObject.
    /// </summary>
    private static ButtonTouchHandler instance;
    public Camera uiCamera;
    /// <summary>
    /// Indexed by finger ID, so it holds IDs 0 to 9. Slot 9 is also used for the mouse.
    /// </summary>
    private UIButton[] _touchedButtons = new UIButton[10];
    private ShipSwap _swapStart;

    // Use this for initialization
    void Start()
    {
        if (instance != null)
            Destroy(instance.gameObject);

        instance = this;
        // Falls back to the main camera when no UI camera is assigned.
        uiCamera = uiCamera ?? Camera.main;
    }

    // Update is called once per frame
    void Update()
    {
        // Mouse input is read only when there are no touches. Between mouse down and mouse up
        // nothing is reported.
        if (Input.touchCount > 0)
        {
            foreach (Touch touch in Input.touches)
            {
                this.HandleTouch(touch.phase, touch.position, touch.fingerId);
            }
        }
        else if (Input.GetMouseButtonDown(0))
        {
            this.HandleTouch(TouchPhase.Began, Input.mousePosition, 9);
        }
        else if (Input.GetMouseButtonUp(0))
        {
            this.HandleTouch(TouchPhase.Ended, Input.mousePosition, 9);
        }
    }

    public void HandleTouch(TouchPhase phase, Vector2 position, int ID)
    {
        // A raycast with a zero direction tests only the point itself and returns the 2D collider
        // under the touch.
        RaycastHit2D hit = Physics2D.Raycast(uiCamera.ScreenToWorldPoint(position), Vector2.zero);
        UIButton button = hit.collider != null ? hit.transform.GetComponent<UIButton>() : null;
        ShipSwap swap = hit.collider != null ? hit.transform.GetComponent<ShipSwap>() : null;
        if (button)
        {
            switch (phase)
            {
                case TouchPhase.Began:
                    button.OnTouchDown();
                    _touchedButtons[ID] = button;
                    break;
                case TouchPhase.Ended:
                    // A release on the pressed button is a click. A release on a different button
                    // cancels the originally pressed one, and the new button gets no call.
                    if (_touchedButtons[ID] == button)
                    {
                        button.OnTouchUp();
                        _touchedButtons[ID] = null;
                    }
                    else if (_touchedButtons[ID] != null)
                    {
                        _touchedButtons[ID].OnTouchCancel();
                        _touchedButtons[ID] = null;
                    }
                    break;
                case TouchPhase.Canceled:
                    // Moved and Stationary phases are ignored, so dragging across buttons changes
                    // nothing until release.
                    if (_touchedButtons[ID])
                    {
                        _touchedButtons[ID].OnTouchCancel();
                        _touchedButtons[ID] = null;
                    }
                    break;
            }
        }
        else
        {
            //if not on any 
            if (_touchedButtons[ID])
            {
                // A release or cancel away from every button cancels the button this finger
                // pressed.
                if (phase == TouchPhase.Ended || phase == TouchPhase.Canceled)
                {
                    _touchedButtons[ID].OnTouchCancel();
                    _touchedButtons[ID] = null;
                }
            }
        }
        if (swap)
        {
            switch (phase)
            {
                case TouchPhase.Began:
                    swap.OnTouchDown(position);
                    _swapStart = swap;
                    break;
                case TouchPhase.Ended:
                    // A release always ends the drag on the ShipSwap where it began, even when it
                    // ends over another ShipSwap.
                    if (_swapStart == swap)
                    {
                        swap.OnTouchUp(position);
                        _swapStart = null;
                    }
                    else if (_swapStart != null)
                    {
                        _swapStart.OnTouchUp(position);
                        _swapStart = null;
                    }
                    break;
            }
        }
        else
        {
            // A release away from every ShipSwap still finishes the drag. A Canceled phase leaves
            // _swapStart set.
            if (_swapStart != null && phase == TouchPhase.Ended)
            {
                _swapStart.OnTouchUp(position);
                _swapStart = null;
            }
        }
    }
}
