/*
 * Sets a custom cursor texture and controls cursor visibility outside the Windows editor. With a
 * joystick connected, mouse movement or clicks show the cursor, and it hides again after
 * waitTimeToHide seconds without them; without a joystick it stays visible.
 * GameEvents.OnChangeStateCursor, subscribed while enabled, can force it hidden (disabled) or hand
 * it back. Every two seconds, on any platform, it asks InputController to refresh the controller
 * connection.
 */
using UnityEngine;

public class CursorManager : MonoBehaviour {
    /// <summary>
    /// When true, Hide still hides the cursor but leaves disabled unset, so Update's automatic
    /// show/hide keeps running.
    /// </summary>
    public static bool EDITOR_MODE = false;
    
    [SerializeField] private Texture2D cursorTexture;
    [SerializeField] private Vector2 hotSpot = new Vector2(0.187f, 0);
    [SerializeField] private float waitTimeToHide = 2;
    private float countTimeToHide;
    private bool hasMouseMoved;
    [SerializeField] private CursorMode cursorMode;

    private bool disabled;

    private float countTimeToVerifyControl;
    private float timeToVerifyControl = 2;
    
    private float mouseX, mouseY;
    
    // Start is called before the first frame update
    void Start() {
        Cursor.SetCursor(cursorTexture, hotSpot, cursorMode);

        if (Application.platform != RuntimePlatform.WindowsEditor) {
            Cursor.visible = false;
        }
    }

    // Update is called once per frame
    void Update() {
        if (Application.platform != RuntimePlatform.WindowsEditor) {
            if (!disabled && InputController.HasJoystick()) {
                if (HasMouseMoved()) {
                    Cursor.visible = true;
                    // Each movement restarts the countdown, so the cursor hides only after a quiet
                    // stretch; e.g. with 2 s, moving at t=1 and t=2.5 hides it at t=4.5.
                    countTimeToHide = 0;
                    hasMouseMoved = true;
                }

                if (hasMouseMoved) {
                    countTimeToHide += Time.deltaTime;

                    if (countTimeToHide >= waitTimeToHide) {
                        Cursor.visible = false;
                        hasMouseMoved = false;
                    }
                }
            } else if (!disabled) {
                Cursor.visible = true;
            }
        }

        VerifyJoystick();
    }

    private void VerifyJoystick()
    {
        countTimeToVerifyControl += Time.deltaTime;

        // Resets to 0 rather than subtracting, so time past the 2 s mark is dropped from the next
        // interval.
        if (countTimeToVerifyControl >= timeToVerifyControl)
        {
            countTimeToVerifyControl = 0;
            InputController.UpdateControllerConnection();
        }
    }

    private bool HasMouseMoved() {
        mouseX = Input.GetAxis("Mouse X");
        mouseY = Input.GetAxis("Mouse Y");

        // Axis values are per-frame deltas, so any nonzero value or a left/right click this frame
        // counts as mouse activity.
        return mouseX != 0 || mouseY != 0 || Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1);
    }

    private void Show() {
        if (!InputController.HasJoystick()) {
            Cursor.visible = true;
        }
        // Clearing disabled hands visibility back to Update; with a joystick connected the cursor
        // stays hidden until the mouse moves.
        disabled = false;
    }

    private void Hide() {
        if (!EDITOR_MODE) {
            disabled = true;
        }
        Cursor.visible = false;
    }

    private void ChangeState(bool hide) {
        // In the Windows editor, state changes are ignored and visibility is left to the editor.
        if (Application.platform != RuntimePlatform.WindowsEditor) {
            if (hide) {
                Hide();
            } else {
                Show();
            }
        }
    }
    
    /// <summary>
    /// Subscribe and unsubscribe are paired so the static event does not call this component while
    /// it is disabled.
    /// </summary>
    private void OnEnable() {
        GameEvents.OnChangeStateCursor += ChangeState;
    }

    private void OnDisable() {
        GameEvents.OnChangeStateCursor -= ChangeState;
    }
}
