/*
 * Turns mouse, keyboard and touch input into static begin/move/end events for one virtual joystick
 * and four circular buttons, and moves an on-screen stick knob to follow it. Setup picks the left-
 * or right-handed set of UI transforms from GameData, shows only that set, and converts their
 * anchored positions and widths into screen-pixel centers and hit radii. Update re-runs Setup
 * whenever that setting changes. On desktop, the mouse drives only the buttons and the
 * Horizontal/Vertical axes drive the joystick; elsewhere each touch is tracked by fingerId from
 * Began to Ended or Canceled. Bubble's cancel events clear the stick, A and B holds through the
 * Invalidate methods.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class JoyStickCtl : MonoBehaviour {

    // how to scale the reference resolution
    const float DESIGN_WIDTH = 1920f;
    const float DESIGN_HEIGHT = 1080f;

    /// <summary>
    /// Begin and end delegates carry no data; move handlers get a normalized direction for the
    /// joystick or a raw screen position for a button.
    /// </summary>
    public delegate void JoystickCtlBegin();
    public delegate void JoystickCtlEnd();
    public delegate void JoystickCtlMove(Vector2 direction);

    public delegate void FuncBtnAOnTouchBegin();
    public delegate void FuncBtnAOnTouchEnd();
    public delegate void FuncBtnAOnTouchMove(Vector2 pos);

    public delegate void FuncBtnBOnTouchBegin();
    public delegate void FuncBtnBOnTouchEnd();
    public delegate void FuncBtnBOnTouchMove(Vector2 pos);

    public delegate void FuncBtnCOnTouchBegin();
    public delegate void FuncBtnCOnTouchEnd();
    public delegate void FuncBtnCOnTouchMove(Vector2 pos);

    public delegate void FuncBtnDOnTouchBegin();
    public delegate void FuncBtnDOnTouchEnd();
    public delegate void FuncBtnDOnTouchMove(Vector2 pos);

    /// <summary>
    /// Static, so subscribers need no reference to this component; each event is raised only after
    /// a null check, so having no listener is allowed.
    /// </summary>
    public static event JoystickCtlBegin joystickCtlBegin;
    public static event JoystickCtlMove joystickCtlMove;
    public static event JoystickCtlEnd joystickCtlEnd;

    public static event FuncBtnAOnTouchBegin funcATouchBegin;
    public static event FuncBtnAOnTouchMove funcATouchMove;
    public static event FuncBtnAOnTouchEnd funcATouchEnd;

    public static event FuncBtnBOnTouchBegin funcBTouchBegin;
    public static event FuncBtnAOnTouchMove funcBTouchMove;
    public static event FuncBtnBOnTouchEnd funcBTouchEnd;

    public static event FuncBtnCOnTouchBegin funcCTouchBegin;
    public static event FuncBtnCOnTouchMove funcCTouchMove;
    public static event FuncBtnCOnTouchEnd funcCTouchEnd;

    public static event FuncBtnDOnTouchBegin funcDTouchBegin;
    public static event FuncBtnDOnTouchMove funcDTouchMove;
    public static event FuncBtnDOnTouchEnd funcDTouchEnd;

    //Set this to control how much damping the stick uses
    public float smoothing = 100f;
    /// <summary>
    /// Multipliers from visual radius to hit radius: with joystickAreaScale 1.5, a ring of radius
    /// 100 pixels accepts touches that begin up to 150 pixels from its center.
    /// </summary>
    public float funcAreaScale = 1f;
    public float joystickAreaScale = 1.5f;

    //Control method
    public bool isLeftHandCtl = true;

    //Assign objects here
    public Transform anchorImageL;
    public Transform funcBtnAL;
    public Transform funcBtnBL;
    public Transform funcBtnCL;
    public Transform funcBtnDL;

    public Transform anchorImageR;
    public Transform funcBtnAR;
    public Transform funcBtnBR;
    public Transform funcBtnCR;
    public Transform funcBtnDR;

    public Transform stick;

    /// <summary>
    /// The active layout's transforms, copied from the L or R set by initL or initR.
    /// </summary>
    Transform anchorImage;
    Transform funcBtnA;
    Transform funcBtnB;
    Transform funcBtnC;
    Transform funcBtnD;

    /// <summary>
    /// Screen-pixel centers and visual radii filled by initL or initR; the hit tests use the
    /// *MaxRadius fields instead.
    /// </summary>
    Vector2 joystickCenter;
    float joystickRadius;
    Vector2 funcACenter;
    float funcARadius;
    Vector2 funcBCenter;
    float funcBRadius;
    Vector2 funcCCenter;
    float funcCRadius;
    Vector2 funcDCenter;
    float funcDRadius;

    /// <summary>
    /// Finger that owns the stick or each button, or INVALID_ID when none; set by a Began touch
    /// inside the area and cleared by the Invalidate methods.
    /// </summary>
    int stickID = -1;
    int funcAID = -1;
    int funcBID = -1;
    int funcCID = -1;
    int funcDID = -1;
    const int INVALID_ID = -1;
    /// <summary>
    /// Farthest the knob's center may move from the joystick center: ring radius minus knob radius,
    /// so the knob stays inside the ring.
    /// </summary>
    float max_joystick_distance = 0f;

    /// <summary>
    /// Last normalized stick direction from UpdateStickPosition, sent to joystickCtlMove on touch
    /// devices and reset to zero on release.
    /// </summary>
    Vector2 direction = Vector2.zero;

    bool isStickHold = false;
    bool isFuncAHold = false;
    bool isFuncBHold = false;
    bool isFuncCHold = false;
    bool isFuncDHold = false;

    float joystickMaxRadius;
    float funcAMaxRadius;
    float funcBMaxRadius;
    float funcCMaxRadius;
    float funcDMaxRadius;

    /// <summary>
    /// True between the keyboard begin and end events so each fires once per press rather than
    /// every frame; it is set only when joystickCtlBegin has a listener.
    /// </summary>
    bool inKeyboardCtl = false;

    /// <summary>
    /// Mouse-only counterparts of the hold flags, set on a button-down over a button and cleared on
    /// button-up.
    /// </summary>
    bool isFuncATouching;
    bool isFuncBTouching;
    bool isFuncCTouching;
    bool isFuncDTouching;

    GameData data = GameData.Instance;

	/// <summary>
	/// Only the stick, A and B cancellations are wired to Bubble; removing them in OnDisable stops
	/// the static events from calling a disabled component.
	/// </summary>
	void OnEnable () {
        Bubble.cancelMoveByJoystick += this.InvalidateMoveByJoystick;
        Bubble.cancelFuncATouch += this.InvalidateFuncATouch;
        Bubble.cancelFuncBTouch += this.InvalidateFuncBTouch;
    }

    void OnDisable() {
        Bubble.cancelMoveByJoystick -= this.InvalidateMoveByJoystick;
        Bubble.cancelFuncATouch -= this.InvalidateFuncATouch;
        Bubble.cancelFuncBTouch -= this.InvalidateFuncBTouch;
    }
	
	/// <summary>
	/// Reads the handedness setting before the first Setup so the matching layout is built.
	/// </summary>
	void Start () {
        isLeftHandCtl = data.LeftHandCtl == 1; 
        Setup();
    }

    void Update() {

        // Comparing with the stored flag rebuilds the layout only when the setting changes, not
        // every frame.
        if (isLeftHandCtl != (data.LeftHandCtl == 1)) {
            isLeftHandCtl = data.LeftHandCtl == 1;
            Setup();
        }

        // The early return means touch input is never read on desktop.
        if (SystemInfo.deviceType == DeviceType.Desktop) {
            HandleDesktopMouseInput();
            HandleDesktopAxisInput();
            return;
		}
        

        if (Input.touchCount > 0) {
            HandleMobileInput();
        }
    }

    /// <summary>
    /// SetupActiveByCtlMode runs before the init call so the chosen transforms are active; init
    /// then reparents the stick and recomputes every center and radius.
    /// </summary>
    public void Setup() {

        SetupActiveByCtlMode();

        if (isLeftHandCtl) {
            initL();
        }
        else {
            initR();
        }
    }

    /// <summary>
    /// Exactly one layout stays active: every L object gets isLeftHandCtl and every R object its
    /// opposite.
    /// </summary>
    void SetupActiveByCtlMode() {
        anchorImageL.gameObject.SetActive(isLeftHandCtl);
        funcBtnAL.gameObject.SetActive(isLeftHandCtl);
        funcBtnBL.gameObject.SetActive(isLeftHandCtl);
        funcBtnCL.gameObject.SetActive(isLeftHandCtl);
        funcBtnDL.gameObject.SetActive(isLeftHandCtl);

        anchorImageR.gameObject.SetActive(!isLeftHandCtl);
        funcBtnAR.gameObject.SetActive(!isLeftHandCtl);
        funcBtnBR.gameObject.SetActive(!isLeftHandCtl);
        funcBtnCR.gameObject.SetActive(!isLeftHandCtl);
        funcBtnDR.gameObject.SetActive(!isLeftHandCtl);
    }

    void initL() {
        // Scale comes from screen width alone; with Screen.width 1280, curScale is 0.6667 and
        // every position and width below is multiplied by it.
        float curScale = Screen.width / DESIGN_WIDTH;

        anchorImage = anchorImageL;
        funcBtnA = funcBtnAL;
        funcBtnB = funcBtnBL;
        funcBtnC = funcBtnCL;
        funcBtnD = funcBtnDL;

        var _srt = anchorImage.GetComponent<RectTransform>();
        var  _desc = _srt.anchoredPosition;
        joystickCenter = new Vector2(_desc.x * curScale, _desc.y * curScale);
        joystickRadius = _srt.rect.width * 0.5f * curScale;
        joystickMaxRadius = joystickRadius * joystickAreaScale;

        // Moves the knob under the active anchor, keeping its local position, before its width is
        // read: anchor width 300 and knob width 120 at scale 1 give 150 - 60 = 90.
        stick.SetParent(anchorImage, false);
        float radius = stick.GetComponent<RectTransform>().rect.width * 0.5f * curScale;
        max_joystick_distance = joystickRadius - radius;

        var srt = funcBtnA.GetComponent<RectTransform>();
        var desc = srt.anchoredPosition;
        // Adding DESIGN_WIDTH shifts the button's x by the full design width before scaling:
        // anchored x -200 with curScale 0.6667 gives center x 1720 * 0.6667 ≈ 1146.7.
        desc.x = DESIGN_WIDTH + desc.x;
        funcACenter = new Vector2(desc.x * curScale, desc.y * curScale);
        funcARadius = srt.rect.width * 0.5f * curScale;
        funcAMaxRadius = funcARadius * funcAreaScale;

        var srt_b = funcBtnB.GetComponent<RectTransform>();
        var desc_b = srt_b.anchoredPosition;
        desc_b.x = DESIGN_WIDTH + desc_b.x;
        funcBCenter = new Vector2(desc_b.x * curScale, desc_b.y * curScale);
        funcBRadius = srt_b.rect.width * 0.5f * curScale;
        funcBMaxRadius = funcBRadius * funcAreaScale;

        var srt_c = funcBtnC.GetComponent<RectTransform>();
        var desc_c = srt_c.anchoredPosition;
        desc_c.x = DESIGN_WIDTH + desc_c.x;
        funcCCenter = new Vector2(desc_c.x * curScale, desc_c.y * curScale);
        funcCRadius = srt_c.rect.width * 0.5f * curScale;
        funcCMaxRadius = funcCRadius * funcAreaScale;

        var srt_d = funcBtnD.GetComponent<RectTransform>();
        var desc_d = srt_d.anchoredPosition;
        desc_d.x = DESIGN_WIDTH + desc_d.x;
        funcDCenter = new Vector2(desc_d.x * curScale, desc_d.y * curScale);
        funcDRadius = srt_d.rect.width * 0.5f * curScale;
        funcDMaxRadius = funcDRadius * funcAreaScale;
    }

    /// <summary>
    /// Mirror of initL: here the joystick's x gets DESIGN_WIDTH added and the four buttons use
    /// their anchored positions unshifted.
    /// </summary>
    void initR() {
        float curScale = Screen.width / DESIGN_WIDTH;

        anchorImage = anchorImageR;
        funcBtnA = funcBtnAR;
        funcBtnB = funcBtnBR;
        funcBtnC = funcBtnCR;
        funcBtnD = funcBtnDR;

        var _srt = anchorImage.GetComponent<RectTransform>();
        var _desc = _srt.anchoredPosition;
        _desc.x = DESIGN_WIDTH + _desc.x;
        joystickCenter = new Vector2(_desc.x * curScale, _desc.y * curScale);
        joystickRadius = _srt.rect.width * 0.5f * curScale;
        joystickMaxRadius = joystickRadius * joystickAreaScale;

        stick.SetParent(anchorImage, false);
        float radius = stick.GetComponent<RectTransform>().rect.width * 0.5f * curScale;
        max_joystick_distance = joystickRadius - radius;

        var srt = funcBtnA.GetComponent<RectTransform>();
        var desc = srt.anchoredPosition;
        funcACenter = new Vector2(desc.x * curScale, desc.y * curScale);
        funcARadius = srt.rect.width * 0.5f * curScale;
        funcAMaxRadius = funcARadius * funcAreaScale;

        var srt_b = funcBtnB.GetComponent<RectTransform>();
        var desc_b = srt_b.anchoredPosition;
        funcBCenter = new Vector2(desc_b.x * curScale, desc_b.y * curScale);
        funcBRadius = srt_b.rect.width * 0.5f * curScale;
        funcBMaxRadius = funcBRadius * funcAreaScale;

        var srt_c = funcBtnC.GetComponent<RectTransform>();
        var desc_c = srt_c.anchoredPosition;
        funcCCenter = new Vector2(desc_c.x * curScale, desc_c.y * curScale);
        funcCRadius = srt_c.rect.width * 0.5f * curScale;
        funcCMaxRadius = funcCRadius * funcAreaScale;

        var srt_d = funcBtnD.GetComponent<RectTransform>();
        var desc_d = srt_d.anchoredPosition;
        funcDCenter = new Vector2(desc_d.x * curScale, desc_d.y * curScale);
        funcDRadius = srt_d.rect.width * 0.5f * curScale;
        funcDMaxRadius = funcDRadius * funcAreaScale;
    }

    /// <summary>
    /// Within one frame a press begins every button under the cursor, a release ends every button
    /// being touched, then each still-touched button gets a move; a press and release in the same
    /// frame gives begin and end with no move.
    /// </summary>
    void HandleDesktopMouseInput() {
        // Hit areas are not exclusive: a press inside two overlapping areas begins both buttons.
        if (Input.GetMouseButtonDown(0)) {
            var pos = (Vector2)Input.mousePosition;
            if (IsOnFuncABtn(pos)) {
                isFuncATouching = true;
                if (funcATouchBegin != null) {
                    funcATouchBegin();
                }
            }

            if (IsOnFuncBBtn(pos)) {
                isFuncBTouching = true;
                if (funcBTouchBegin != null) {
                    funcBTouchBegin();
                }
            }

            if (IsOnFuncCBtn(pos)) {
                isFuncCTouching = true;
                if (funcCTouchBegin != null) {
                    funcCTouchBegin();
                }
            }

            if (IsOnFuncDBtn(pos)) {
                isFuncDTouching = true;
                if (funcDTouchBegin != null) {
                    funcDTouchBegin();
                }
            }
        }

        if (Input.GetMouseButtonUp(0)) {

            if (isFuncATouching) {
                isFuncATouching = false;
                if (funcATouchEnd != null) {
                    funcATouchEnd();
                }
            }


            if (isFuncBTouching) {
                isFuncBTouching = false;
                if (funcBTouchEnd != null) {
                    funcBTouchEnd();
                }
            }

            if (isFuncCTouching) {
                isFuncCTouching = false;
                if (funcCTouchEnd != null) {
                    funcCTouchEnd();
                }
            }

            if (isFuncDTouching) {
                isFuncDTouching = false;
                if (funcDTouchEnd != null) {
                    funcDTouchEnd();
                }
            }

        }

        // Sent every frame while held, even when the cursor has not moved or has left the button.
        if (isFuncATouching) {
            var pos = (Vector2)Input.mousePosition;
            if (funcATouchMove != null) {
                funcATouchMove(pos);
            }
        }

        if(isFuncBTouching) {
            var pos = (Vector2)Input.mousePosition;
            if (funcBTouchMove != null) {
                funcBTouchMove(pos);
            }
        }

        if(isFuncCTouching) {
            var pos = (Vector2)Input.mousePosition;
            if (funcCTouchMove != null) {
                funcCTouchMove(pos);
            }
        }

        if (isFuncDTouching) {
            var pos = (Vector2)Input.mousePosition;
            if (funcDTouchMove != null) {
                funcDTouchMove(pos);
            }
        }
    }

    /// <summary>
    /// The axis vector is normalized, so listeners and the knob get only its direction: (1,1)
    /// becomes (0.707,0.707) and puts the knob max_joystick_distance along that diagonal.
    /// </summary>
    void HandleDesktopAxisInput() {
        float horizontal = Input.GetAxis("Horizontal");
        float vertical = Input.GetAxis("Vertical");
        if (Mathf.Abs(horizontal) > 0f || Mathf.Abs(vertical) > 0f) {
            Vector2 result = new Vector2(horizontal, vertical);
            var pos = joystickCenter + result.normalized * max_joystick_distance;

            // A new Movement coroutine starts on every frame the axes are non-zero.
            StartCoroutine(Movement(pos));

            if (joystickCtlBegin != null && !inKeyboardCtl) {
                joystickCtlBegin();
                inKeyboardCtl = true;
            }

            if (joystickCtlMove != null) {
                joystickCtlMove(result.normalized);
            }

        }
        else {

            // The end event fires once when the axes return to zero, but InvalidateMoveByJoystick
            // below runs on every idle frame and recenters the knob each time.
            if (joystickCtlEnd != null && inKeyboardCtl) {
                joystickCtlEnd();
                inKeyboardCtl = false;
            }

            InvalidateMoveByJoystick();
        }
    }

    /// <summary>
    /// Clamps the knob to max_joystick_distance and stores the direction: with center (200,200),
    /// limit 90 and touch (300,200), distance 100 gives offset (90,0) and target (290,200). A touch
    /// exactly on the center gives a zero direction.
    /// </summary>
    void UpdateStickPosition(Vector2 pos) {
        float distance = Vector2.Distance(joystickCenter, pos);
        direction = (pos - joystickCenter).normalized;
        var offset = direction;
        if(distance < max_joystick_distance) {
            offset *= distance;
        }
        else {
            offset *= max_joystick_distance;
        }

        StartCoroutine(Movement(joystickCenter + offset));
    }

    /// <summary>
    /// Each touch passes through Began, Ended/Canceled and move checks in that order, so a touch
    /// beginning inside an area also reports a move that frame, and an ending touch gets no move
    /// because its hold flag is already cleared.
    /// </summary>
    void HandleMobileInput() {

        Touch[] touches = Input.touches;

        foreach(var touch in touches) {

            if (touch.phase == TouchPhase.Began) {

                // Every area the touch falls in claims the finger, and a new finger landing in an
                // already held area takes it over, raising begin again with no end for the
                // previous finger.
                if (IsOnJoyStick(touch.position)) {
                    stickID = touch.fingerId;
                    isStickHold = true;
                    if (joystickCtlBegin != null) {
                        joystickCtlBegin();
                    }
                }

                if (IsOnFuncABtn(touch.position)) {
                    funcAID = touch.fingerId;
                    isFuncAHold = true;
                    if (funcATouchBegin != null) {
                        funcATouchBegin();
                    }
                }

                if (IsOnFuncBBtn(touch.position)) {
                    funcBID = touch.fingerId;
                    isFuncBHold = true;
                    if (funcBTouchBegin != null) {
                        funcBTouchBegin();
                    }
                }

                if (IsOnFuncCBtn(touch.position)) {
                    funcCID = touch.fingerId;
                    isFuncCHold = true;
                    if (funcCTouchBegin != null) {
                        funcCTouchBegin();
                    }
                }

                if (IsOnFuncDBtn(touch.position)) {
                    funcDID = touch.fingerId;
                    isFuncDHold = true;
                    if (funcDTouchBegin != null) {
                        funcDTouchBegin();
                    }
                }
            }

            if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled ) {
                // For the stick the end event is raised before the state is reset; for the buttons
                // below the reset comes first.
                if (touch.fingerId == stickID) {
                    if (joystickCtlEnd != null) {
                        joystickCtlEnd();
                    }
                    InvalidateMoveByJoystick();
                }

                if (touch.fingerId == funcAID) {
                    
                    InvalidateFuncATouch();

                    if (funcATouchEnd != null) {
                        funcATouchEnd();
                    }
                }

                if (touch.fingerId == funcBID) {
                    
                    InvalidateFuncBTouch();

                    if (funcBTouchEnd != null) {
                        funcBTouchEnd();
                    }
                }

                if (touch.fingerId == funcCID) {
                    
                    InvalidateFuncCTouch();

                    if (funcCTouchEnd != null) {
                        funcCTouchEnd();
                    }
                }

                if (touch.fingerId == funcDID) {
                    
                    InvalidateFuncDTouch();

                    if (funcDTouchEnd != null) {
                        funcDTouchEnd();
                    }
                }
            }

            // Joystick listeners receive the clamped direction, not the raw touch position.
            if (isStickHold && touch.fingerId == stickID) {
                var pos = touch.position;
                UpdateStickPosition(pos);
                if (joystickCtlMove != null) {
                    joystickCtlMove(direction);
                }
            }

            if (isFuncAHold && touch.fingerId == funcAID) {
                if (funcATouchMove != null) {
                    funcATouchMove(touch.position);
                }
            }

            if (isFuncBHold && touch.fingerId == funcBID) {
                if (funcBTouchMove != null) {
                    funcBTouchMove(touch.position);
                }
            }

            if (isFuncCHold && touch.fingerId == funcCID) {
                if (funcCTouchMove != null) {
                    funcCTouchMove(touch.position);
                }
            }

            if (isFuncDHold && touch.fingerId == funcDID) {
                if (funcDTouchMove != null) {
                    funcDTouchMove(touch.position);
                }
            }
        }

    }

    /// <summary>
    /// Hit tests use the enlarged *MaxRadius with a strict less-than, so a point exactly on the
    /// boundary misses.
    /// </summary>
    bool IsOnJoyStick(Vector2 pos) {
        float distance = Vector2.Distance(joystickCenter, pos);
        if (distance < joystickMaxRadius) {
            return true;
        }

        return false;
    }

    bool IsOnFuncABtn(Vector2 pos) {
        float distance = Vector2.Distance(funcACenter, pos);
        if (distance < funcAMaxRadius) {
            return true;
        }

        return false;
    }

    bool IsOnFuncBBtn(Vector2 pos) {
        float distance = Vector2.Distance(funcBCenter, pos);
        if (distance < funcBMaxRadius) {
            return true;
        }

        return false;
    }

    bool IsOnFuncCBtn(Vector2 pos) {
        float distance = Vector2.Distance(funcCCenter, pos);
        if (distance < funcCMaxRadius) {
            return true;
        }

        return false;
    }

    bool IsOnFuncDBtn(Vector2 pos) {
        float distance = Vector2.Distance(funcDCenter, pos);
        if (distance < funcDMaxRadius) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Recenters the knob and clears the owner and direction; called on release, on idle keyboard
    /// frames and by Bubble.cancelMoveByJoystick.
    /// </summary>
    void InvalidateMoveByJoystick() {
        StartCoroutine(Movement(joystickCenter));
        stickID = INVALID_ID;
        isStickHold = false;
        direction = Vector2.zero;
    }

    /// <summary>
    /// Button resets clear only the touch state and raise no end event, so a cancellation from
    /// Bubble ends A or B without funcATouchEnd or funcBTouchEnd.
    /// </summary>
    void InvalidateFuncATouch() {
        funcAID = INVALID_ID;
        isFuncAHold = false;
    }

    void InvalidateFuncCTouch() {
        funcCID = INVALID_ID;
        isFuncCHold = false;
    }

    void InvalidateFuncBTouch() {
        funcBID = INVALID_ID;
        isFuncBHold = false;
    }

    void InvalidateFuncDTouch() {
        funcDID = INVALID_ID;
        isFuncDHold = false;
    }

    /// <summary>
    /// If the knob is more than 0.5 units away it lerps one step by smoothing * deltaTime, waits a
    /// frame, then snaps to the target. Lerp clamps t at 1, so smoothing 100 with a 0.016 s frame
    /// (t = 1.6) reaches the target on the first step. Several of these may run at once, and the
    /// last write wins.
    /// </summary>
    IEnumerator Movement(Vector2 target) {

        var pos = new Vector3(target.x, target.y, stick.position.z);
        if (Vector3.Distance(stick.position, pos) > 0.5f) {
            stick.position = Vector3.Lerp(stick.position, pos, smoothing * Time.deltaTime);
            yield return null;
        }
        stick.position = pos;
    }
}
