/*
 * Converts player input into the 2D move vector that Player reads through getMoveValue, in one of
 * three modes. Stick mode shows a virtual stick anchored where the press began, Drag mode uses
 * per-frame pointer movement, and Gravity mode uses the accelerometer. showStickController and
 * hideStickController start and stop a per-frame polling coroutine for the Stick and Drag modes;
 * Gravity mode needs none. Polling uses the first touch on Android and the mouse on every other
 * platform. touchBegin and clickBegin mark an active press in both modes, and getMoveValue returns
 * zero in those modes while neither is set. Settings are loaded in Awake with save false and
 * written to PlayerPrefs when a setter is called with save true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StickController : MonoBehaviour {
    
    public enum ControlMode {
        Stick,
        Drag,
        Gravity,
    }

    [SerializeField]
    private GameObject stick;
    [SerializeField]
    private GameObject stickBase;
    [SerializeField]
    private SpriteRenderer stickSprite;
    [SerializeField]
    private SpriteRenderer stickBaseSprite;

    [SerializeField]
    private float dragFactor;
    [SerializeField]
    private float dragMaximumSpeed;

    private ControlMode controlMode;
    
    private Vector2 touchRawPosition = Vector2.zero;
    private Vector2 clickRawPosition = Vector2.zero;
    /// <summary>
    /// Replaced in Awake by setStickBaseSize; the default base size 1.4 gives 0.7.
    /// </summary>
    private float controlRadius = 0.5f;
    /// <summary>
    /// Holds half of the saved brake setting and is compared against the squared stick deflection.
    /// </summary>
    private float brake;
    /// <summary>
    /// Holds the saved sensitivity plus 0.5, so the default 0.5 gives a multiplier of 1.
    /// </summary>
    private float sensitivity;

    private bool touchBegin, clickBegin;

    private Coroutine showCoroutine;
    private Coroutine dragCoroutine;

    private Vector2 prevDragPosition = Vector2.zero;
    private Vector2 dragMoveValue = Vector2.zero;

    public void Awake() {
        // The mode is saved by enum name. An unrecognised string leaves the field at its default,
        // Stick.
        setControlMode(PlayerPrefs.GetString("ControlMode", ControlMode.Stick.ToString()), false);
        setStickSize(PlayerPrefs.GetFloat("StickSize", 1.1f), false);
        setStickBaseSize(PlayerPrefs.GetFloat("StickBaseSize", 1.4f), false);
        setTransparent(PlayerPrefs.GetFloat("Transparent", 1), false);
        setBrake(PlayerPrefs.GetFloat("Brake", 0.2f), false);
        setSensitivity(PlayerPrefs.GetFloat("Sensitivity", 0.5f), false);
    }

    /// <summary>
    /// Any running coroutine for the current mode is stopped before a new one starts, so repeated
    /// calls do not stack pollers.
    /// </summary>
    public void showStickController() {
        switch (controlMode) {
            case ControlMode.Stick:
                if (showCoroutine != null) {
                    StopCoroutine(showCoroutine);
                    showCoroutine = null;
                }
                showCoroutine = StartCoroutine(_showStickController());
                break;
            case ControlMode.Drag:
                if (dragCoroutine != null) {
                    StopCoroutine(dragCoroutine);
                    dragCoroutine = null;
                }
                dragCoroutine = StartCoroutine(_dragController());
                break;
            case ControlMode.Gravity:
                break;
        }
    }

    public void hideStickController() {
        switch (controlMode) {
            case ControlMode.Stick:
                if (showCoroutine != null) {
                    StopCoroutine(showCoroutine);
                    showCoroutine = null;
                }
                // Clearing the press flags makes getMoveValue return zero until the next press.
                touchBegin = false;
                clickBegin = false;
                stick.SetActive(false);
                stickBase.SetActive(false);
                break;
            case ControlMode.Drag:
                if (dragCoroutine != null) {
                    StopCoroutine(dragCoroutine);
                    dragCoroutine = null;
                }
                touchBegin = false;
                clickBegin = false;
                break;
            case ControlMode.Gravity:
                break;
        }
    }

    #region STICK
    private IEnumerator _showStickController() {
        while (true) {
            yield return null;
            if (Application.platform == RuntimePlatform.Android) {
                showStickControllerByTouch();
            } else {
                showStickControllerByMouse();
            }
        }
    }

    private void showStickControllerByTouch() {
        // Only the first touch is read; further fingers are ignored.
        if (Input.touchCount > 0) {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began) {
                touchBegin = true;
                // The z that ScreenToWorldPoint returns is dropped, and both knob and base are
                // anchored at the touch point.
                touchRawPosition = Camera.main.ScreenToWorldPoint(touch.position);
                stick.transform.position = touchRawPosition;
                stickBase.transform.position = touchRawPosition;
                stick.SetActive(true);
                stickBase.SetActive(true);
            } else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
                touchBegin = false;
                stick.SetActive(false);
                stickBase.SetActive(false);
            } else {
                Vector2 rawPosition = Camera.main.ScreenToWorldPoint(touch.position);
                // Keeps the knob within controlRadius of the anchor; with radius 0.7 and the
                // finger 1.0 to the right, the knob sits 0.7 to the right.
                Vector2 newPosition = Vector2.ClampMagnitude(rawPosition - touchRawPosition, controlRadius) + touchRawPosition;
                stick.transform.position = newPosition;
            }
        }
    }

    private void showStickControllerByMouse() {
        if (Input.GetMouseButton(0)) {
            // The first frame with the button held sets the anchor; later frames only move the
            // knob.
            if (!clickBegin) {
                clickBegin = true;
                clickRawPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                stick.transform.position = clickRawPosition;
                stickBase.transform.position = clickRawPosition;
                stick.SetActive(true);
                stickBase.SetActive(true);
            }
            Vector2 rawPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector2 newPosition = Vector2.ClampMagnitude(rawPosition - clickRawPosition, controlRadius) + clickRawPosition;
            stick.transform.position = newPosition;
        } else {
            clickBegin = false;
            stick.SetActive(false);
            stickBase.SetActive(false);
        }
    }
    #endregion

    #region DRAG
    private IEnumerator _dragController() {
        while (true) {
            yield return null;
            if (Application.platform == RuntimePlatform.Android) {
                dragControlByTouch();
            } else {
                dragControlByMouse();
            }
        }
    }

    private void dragControlByTouch() {
        if (Input.touchCount > 0) {
            Touch touch = Input.GetTouch(0);
            // Setting the start point here makes the first delta measure from where the touch
            // began, not from the previous drag.
            if (touch.phase == TouchPhase.Began) {
                touchBegin = true;
                prevDragPosition = Camera.main.ScreenToWorldPoint(touch.position);
            } else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
                touchBegin = false;
            } else {
                Vector2 rawPosition = Camera.main.ScreenToWorldPoint(touch.position);
                // Delta scaled and capped, e.g. 0.1 units × dragFactor 20 = 2, capped to a
                // dragMaximumSpeed of 1.5. A stationary finger gives a zero delta, so movement
                // stops.
                dragMoveValue = Vector2.ClampMagnitude((rawPosition - prevDragPosition) * dragFactor, dragMaximumSpeed);
                prevDragPosition = rawPosition;
            }
        }
    }

    private void dragControlByMouse() {
        if (Input.GetMouseButton(0)) {
            if (!clickBegin) {
                clickBegin = true;
                prevDragPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            }
            Vector2 rawPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Holding the button without moving gives a zero delta, which stops movement just as
            // with touch.
            dragMoveValue = Vector2.ClampMagnitude((rawPosition - prevDragPosition) * dragFactor, dragMaximumSpeed);
            prevDragPosition = rawPosition;
        } else {
            clickBegin = false;
        }
    }
    #endregion

    public Vector2 getMoveValue() {
        switch (controlMode) {
            case ControlMode.Stick:
                if (touchBegin || clickBegin) {
                    // Dividing by the radius gives a magnitude from 0 to 1 at full deflection.
                    Vector2 moveVec = (stick.transform.position - stickBase.transform.position) / controlRadius;
                    // Acts as a dead zone: brake setting 0.2 is stored as 0.1, so deflections
                    // below about 0.32 of full (sqrt 0.1) give zero.
                    return (moveVec.sqrMagnitude < brake ? Vector2.zero : moveVec) * sensitivity;
                }
                break;
            case ControlMode.Drag:
                if (touchBegin || clickBegin) {
                    return dragMoveValue * sensitivity;
                }
                break;
            case ControlMode.Gravity:
                // Uses tilt alone, with no press flags checked; each axis is clamped to ±0.5 and
                // doubled to ±1, so a reading of 0.3 becomes 0.6.
                Vector2 value = Input.acceleration;
                value.x = Mathf.Clamp(value.x, -0.5f, 0.5f) * 2;
                value.y = Mathf.Clamp(value.y, -0.5f, 0.5f) * 2;
                return value * sensitivity;
        }

        return Vector2.zero;
    }

    public void setControlMode(string controlMode, bool save) {
        // Accepts either the enum name or its upper-case form; any other string changes nothing.
        switch (controlMode) {
            case "Stick":
            case "STICK":
                setControlMode(ControlMode.Stick, save);
                break;
            case "Drag":
            case "DRAG":
                setControlMode(ControlMode.Drag, save);
                break;
            case "Gravity":
            case "GRAVITY":
                setControlMode(ControlMode.Gravity, save);
                break;
        }
    }

    public void setControlMode(ControlMode controlMode, bool save) {
        this.controlMode = controlMode;
        if (save) {
            PlayerPrefs.SetString("ControlMode", controlMode.ToString());
            PlayerPrefs.Save();
        }
    }

    public void setStickSize(float size, bool save) {
        stick.transform.localScale = new Vector3(size, size, 1);
        if (save) {
            PlayerPrefs.SetFloat("StickSize", size);
            PlayerPrefs.Save();
        }
    }

    public void setStickBaseSize(float size, bool save) {
        stickBase.transform.localScale = new Vector3(size, size, 1);
        // The stick's travel radius is half the base scale, so the knob's reach grows with the
        // base.
        controlRadius = size / 2f;
        if (save) {
            PlayerPrefs.SetFloat("StickBaseSize", size);
            PlayerPrefs.Save();
        }
    }

    public void setTransparent(float transparent, bool save) {
        // The same alpha is applied to both sprites, which is why getTransparent can read only the
        // stick's.
        Color stickColor = stickSprite.color;
        Color stickBaseColor = stickBaseSprite.color;
        stickColor.a = transparent;
        stickBaseColor.a = transparent;
        stickSprite.color = stickColor;
        stickBaseSprite.color = stickBaseColor;
        if (save) {
            PlayerPrefs.SetFloat("Transparent", transparent);
            PlayerPrefs.Save();
        }
    }

    public void setBrake(float brake, bool save) {
        // The raw setting is what gets saved, so the value loaded in Awake is halved again the
        // same way.
        this.brake = brake * 0.5f;
        if (save) {
            PlayerPrefs.SetFloat("Brake", brake);
            PlayerPrefs.Save();
        }
    }

    public void setSensitivity(float sensitivity, bool save) {
        // As with brake, the unadjusted value is saved so that Awake applies the +0.5 exactly
        // once.
        this.sensitivity = sensitivity + 0.5f;
        if (save) {
            PlayerPrefs.SetFloat("Sensitivity", sensitivity);
            PlayerPrefs.Save();
        }
    }

    public ControlMode getControlMode() {
        return controlMode;
    }

    /// <summary>
    /// Returns the full scale vector; its x and y equal the size last passed to setStickSize.
    /// </summary>
    public Vector3 getStickSize() {
        return stick.transform.localScale;
    }

    public Vector3 getStickBaseSize() {
        return stickBase.transform.localScale;
    }

    public float getTransparent() {
        return stickSprite.color.a;
    }
}
