/*
 * Base menu for a vertical list of text options driven by keyboard, controller axis or mouse.
 * Subclasses call VerifyInputs each frame; it moves currentOptionIndex with wraparound and
 * key-repeat, then ChangeFocusOption recolors the entries, moves the arrow and can tween the old
 * and new entries sideways. Selecting plays a click and flashes the entry white. It then waits 0.2
 * s with mouse listeners disabled and calls the overridable DoOptionAction. currentOptionIndex and
 * previousOptionIndex are shared by the mouse and keyboard paths and must stay in step so each
 * change is refocused once.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class OptionsScreen : MonoBehaviour {
    
    [SerializeField]
    protected Text[] options;
    [SerializeField]
    protected OptionScreenButton[] mouseListeners;
    [SerializeField]
    private Text arrow;
    [SerializeField]
    protected Color notSelectedColor;
    [SerializeField]
    protected Color selectedColor;
    private float verticalAxis;
    /// <summary>
    /// Repeat timer for a held direction; zero means the next held frame steps at once.
    /// </summary>
    private float timeHoldingYAxis = 0;
    [SerializeField]
    private float changeSlotAceleration = 10;
    // time to accelerate slot changing when holder clicked
    [SerializeField]
    private float minTimeHolding = 2f;
    protected int currentOptionIndex;
    private int previousOptionIndex;
    /// <summary>
    /// Wrap limit for the index; options must hold at least this many entries, since
    /// ChangeFocusOption indexes it directly.
    /// </summary>
    public int amountOptions = 5;
    protected Text selectedOption;
    /// <summary>
    /// Vertical offset added to the selected entry's y when placing the arrow.
    /// </summary>
    protected float diffHeightArrow = 5f;
    [SerializeField]
    private float minX = 12.5f;
    [SerializeField]
    private float maxX = 28.5f;
    [SerializeField]
    private float pushSpeed = 0.25f;
    [SerializeField]
    private bool pushSelected = false;

    #region awake

    protected void Awake() {
        InitTexts();
    }

    protected virtual void InitTexts() {

    }
    #endregion

    #region menu
    public void MouseOverOption(int opt) {
        if (currentOptionIndex != opt) {
            // Previous is recorded first so ChangeFocusOption tweens the old entry back, then
            // synced so VerifyInputs does not refocus the same change.
            previousOptionIndex = currentOptionIndex;
            currentOptionIndex = opt;
            ChangeFocusOption();
            previousOptionIndex = currentOptionIndex;
        }
    }

    protected void DisableMouseListeners(bool disable) {
        if (mouseListeners == null) {
            return;
        }
        for (int i = 0; i < mouseListeners.Length; i++) {
            mouseListeners[i].Disable(disable);
        }
    }

    public void SelectOption(int index) {
        if (index != currentOptionIndex) {
            MouseOverOption(index);
        }
        // Listeners stay disabled during the 0.2 s flash so a second click cannot start another
        // selection.
        DisableMouseListeners(true);

        StartCoroutine(SelectEffect());
    }

    private IEnumerator SelectEffect() {
        SoundManager.instance.PlaySFX(SoundManager.FxIndexes.CLICK);
        selectedOption.color = Color.white; 
        yield return new WaitForSeconds(0.2f);

        DoOptionAction();
        DisableMouseListeners(false);
    }

    protected virtual void DoOptionAction() {
        selectedOption.color = selectedColor;
    }

    protected void VerifyInputs() {
        bool joystick = InputController.HasJoystick();
        if (joystick) {
            verticalAxis = Input.GetAxis(InputController.GetInput(1));
        }
        // joystick
        if (verticalAxis > 0.5f || verticalAxis < -0.5f) {
            // An axis beyond ±0.5 takes priority over the arrow and WASD keys.
            CalculateYAxis(true);
        } else if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W)) {
            CalculateYAxis(false, 1);
        } else if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S)) {
            CalculateYAxis(false, -1);
        } else {
            // Nothing held: reset so the next press steps at once.
            timeHoldingYAxis = 0f;
        }

        // Refocus only on a real change, so holding still does not replay the hover sound every
        // frame.
        if (currentOptionIndex != previousOptionIndex) {
            ChangeFocusOption();
        }
        previousOptionIndex = currentOptionIndex;

        // && binds tighter than ||, so E and Return confirm even without a controller.
        if (joystick && InputController.GetKeyDown(4) ||
            Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.Return)) {
            SelectOption(currentOptionIndex);
        }
    }

    private void CalculateYAxis(bool joystick = true, int direction = 1) {
        // The first held frame steps at once. After that the timer grows by deltaTime times
        // changeSlotAceleration; past minTimeHolding it is cut to 75% and steps again. With the
        // defaults of 10 and 2 at 60 fps, the second step comes after about 0.2 s. Later steps
        // come roughly every 0.05 s, since 2 × 0.75 = 1.5 needs only 0.5 more.
        if (timeHoldingYAxis == 0) {
            IncreaseSlotIndex(joystick, direction);
        }

        timeHoldingYAxis += Time.deltaTime * changeSlotAceleration;
        if (timeHoldingYAxis > minTimeHolding) {
            timeHoldingYAxis *= 0.75f;
            IncreaseSlotIndex(joystick, direction);
        }
    }

    private void IncreaseSlotIndex(bool joystick = true, int direction = 1) {
        // Up (positive axis or direction 1) decrements the index, moving toward the first entry.
        if (joystick) {
            if (verticalAxis > 0) {
                currentOptionIndex--;
            } else {
                currentOptionIndex++;
            }  
        } else {
            if (direction > 0) {
                currentOptionIndex--;
            } else {
                currentOptionIndex++;
            }  
        }

        // Wraps both ways: with 5 options, stepping down from 4 gives 0 and stepping up from 0
        // gives 4.
        if (currentOptionIndex >= amountOptions) {
            currentOptionIndex = 0;
        } else if (currentOptionIndex < 0) {
            currentOptionIndex = (amountOptions - 1);
        }
       
    }

    protected void ChangeFocusOption() {
        for (int i = 0; i < options.Length; i++) {
            options[i].color = notSelectedColor;
        }

        selectedOption = options[currentOptionIndex];

        SoundManager.instance.PlaySFX(SoundManager.FxIndexes.MOUSE_OVER);
        selectedOption.color = selectedColor;

        // Only the arrow's y changes; its x stays where it was placed.
        arrow.rectTransform.anchoredPosition = new Vector2(arrow.rectTransform.anchoredPosition.x, selectedOption.rectTransform.anchoredPosition.y + diffHeightArrow);

        if (pushSelected) {
            options[previousOptionIndex].rectTransform.DOAnchorPosX(minX, pushSpeed);
            options[currentOptionIndex].rectTransform.DOAnchorPosX(maxX, pushSpeed);
        }
    }

    #endregion menu

}
