/*
 * Turns the primary mouse button into press, hold and release notifications for colliders on the
 * UI_Layers layers, sent through OnMouseOrTouchEvent. Each frame Update casts a ray from the input
 * camera through the cursor and raises the event once per collider the ray hits. Awake publishes
 * the instance as Instance and starts with the main camera, which InputCamera can replace. A
 * single MouseOrTouchEvent object is refilled and passed for every notification, so a subscriber
 * that keeps it sees its fields change on the next hit.
 */
using UnityEngine;

public class InputManager : MonoBehaviour {
    /// <summary>
    /// Subscribers get the hit collider and the shared event object, whose type, pos and
    /// mouseOrTouchIndex describe the current hit.
    /// </summary>
    public delegate void MouseOrTouchEventDelegate (Collider collider, MouseOrTouchEvent mouseOrTouchEvent);
    public event MouseOrTouchEventDelegate OnMouseOrTouchEvent;
    
    /// <summary>
    /// Cast to int as the raycast mask, so an empty mask yields no hits and no events.
    /// </summary>
    public LayerMask UI_Layers;
    private Camera _inputCamera;
    
    /// <summary>
    /// Set in Awake, so Instance is null before then, and a second InputManager's Awake replaces
    /// the first.
    /// </summary>
    private static InputManager _reference = null;
    public static InputManager Instance {
        get {
            return _reference;
        }
    }
    
    public Camera InputCamera {
        set {
            _inputCamera = value;
        }
    }
    
    private Touch[] _touchesArr;
    private TouchPhase _touchPhase;
    private RaycastHit[] _hitsInfo;
    
    /// <summary>
    /// Reused for every notification instead of allocating one per hit.
    /// </summary>
    private MouseOrTouchEvent _mouseOrTouchEvent = new MouseOrTouchEvent ();
    
    private void Awake () {
        _reference = this;
        _inputCamera = Camera.mainCamera;
    }
    
    /// <summary>
    /// Only mouse hits are checked here; checkTouchHits is never called.
    /// </summary>
    private void Update () {
        checkMouseHits ();
    }
    
    /// <summary>
    /// Maps a touch's phase to an event type: Began becomes down, Moved or Stationary becomes hold,
    /// and Ended or Canceled becomes up. _touchesArr must already hold the touch at touchIndex.
    /// </summary>
    private void checkTouchHits (RaycastHit[] hitsInfo, int touchIndex) {
        _touchPhase = _touchesArr [touchIndex].phase;
        if (_touchPhase == TouchPhase.Moved || _touchPhase == TouchPhase.Stationary) {
            for (int i = 0, length = hitsInfo.Length; i < length; i++) {
                if (OnMouseOrTouchEvent != null) {
                    _mouseOrTouchEvent.type = MouseOrTouchType.TouchingOrHold;
                    // The screen position has z 0, so the world point is taken at zero distance
                    // from the camera.
                    _mouseOrTouchEvent.pos = _inputCamera.ScreenToWorldPoint (_touchesArr [touchIndex].position);
                    _mouseOrTouchEvent.mouseOrTouchIndex = touchIndex;
                    
                    OnMouseOrTouchEvent (hitsInfo [i].collider, _mouseOrTouchEvent);
                }
            }
        } else if (_touchPhase == TouchPhase.Began) {
            for (int i = 0, length = hitsInfo.Length; i < length; i++) {
                if (OnMouseOrTouchEvent != null) {
                    _mouseOrTouchEvent.type = MouseOrTouchType.TouchOrMouseDown;
                    _mouseOrTouchEvent.pos = _inputCamera.ScreenToWorldPoint (_touchesArr [touchIndex].position);
                    _mouseOrTouchEvent.mouseOrTouchIndex = touchIndex;
                    
                    OnMouseOrTouchEvent (hitsInfo [i].collider, _mouseOrTouchEvent);
                }
            }
        } else if (_touchPhase == TouchPhase.Ended || _touchPhase == TouchPhase.Canceled) {
            for (int i = 0, length = hitsInfo.Length; i < length; i++) {
                if (OnMouseOrTouchEvent != null) {
                    _mouseOrTouchEvent.type = MouseOrTouchType.DetouchOrMouseUp;
                    _mouseOrTouchEvent.pos = _inputCamera.ScreenToWorldPoint (_touchesArr [touchIndex].position);
                    _mouseOrTouchEvent.mouseOrTouchIndex = touchIndex;
                    
                    OnMouseOrTouchEvent (hitsInfo [i].collider, _mouseOrTouchEvent);
                }
            }
        }
    }
    
    /// <summary>
    /// The else-if order gives each frame one event type: pressing on frame 1, holding through
    /// frames 2 and 3, and releasing on frame 4 gives down, hold, hold, up. On the press frame
    /// GetKey is also true, but only the down branch runs.
    /// </summary>
    private void checkMouseHits () {
        if (Input.GetKeyDown (KeyCode.Mouse0)) {
            // RaycastAll returns every hit along the ray, in no guaranteed order, so a subscriber
            // can get several calls in one frame.
            _hitsInfo = Physics.RaycastAll (_inputCamera.ScreenPointToRay (Input.mousePosition), Mathf.Infinity, (int)UI_Layers);
            for (int i = 0, length = _hitsInfo.Length; i < length; i++) {
                if (OnMouseOrTouchEvent != null) {
                    _mouseOrTouchEvent.type = MouseOrTouchType.TouchOrMouseDown;
                    _mouseOrTouchEvent.pos = _inputCamera.ScreenToWorldPoint (Input.mousePosition);
                    // The mouse always reports index 0.
                    _mouseOrTouchEvent.mouseOrTouchIndex = 0;
                    
                    OnMouseOrTouchEvent (_hitsInfo [i].collider, _mouseOrTouchEvent);
                }            
            }
        } else if (Input.GetKey (KeyCode.Mouse0)) {
            _hitsInfo = Physics.RaycastAll (_inputCamera.ScreenPointToRay (Input.mousePosition), Mathf.Infinity, (int)UI_Layers);
            for (int i = 0, length = _hitsInfo.Length; i < length; i++) {
                if (OnMouseOrTouchEvent != null) {
                    _mouseOrTouchEvent.type = MouseOrTouchType.TouchingOrHold;
                    _mouseOrTouchEvent.pos = _inputCamera.ScreenToWorldPoint (Input.mousePosition);
                    _mouseOrTouchEvent.mouseOrTouchIndex = 0;
                
                    OnMouseOrTouchEvent (_hitsInfo [i].collider, _mouseOrTouchEvent);
                }            
            }
        } else if (Input.GetKeyUp (KeyCode.Mouse0)) {
            _hitsInfo = Physics.RaycastAll (_inputCamera.ScreenPointToRay (Input.mousePosition), Mathf.Infinity, (int)UI_Layers);
            for (int i = 0, length = _hitsInfo.Length; i < length; i++) {
                if (OnMouseOrTouchEvent != null) {
                    _mouseOrTouchEvent.type = MouseOrTouchType.DetouchOrMouseUp;
                    _mouseOrTouchEvent.pos = _inputCamera.ScreenToWorldPoint (Input.mousePosition);
                    _mouseOrTouchEvent.mouseOrTouchIndex = 0;
                
                    OnMouseOrTouchEvent (_hitsInfo [i].collider, _mouseOrTouchEvent);
                }            
            }
        }
    }
    
    /// <summary>
    /// Toggles the component itself, so a false value stops Update and with it all events.
    /// </summary>
    public bool EnableInput {
        get {
            return this.enabled;
        }
        set {
            this.enabled = value;
        }
    }
}
