/*
 * Base for touchable UI pieces. It listens to the input manager's broadcast and forwards only
 * events hitting its own collider while Enable is true. It sends the subclass a synthetic CANCEL
 * when a down or hold hit is not followed by another hit before its one-frame check resumes.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Collider))]
public abstract class UI_BaseClass : MonoBehaviour
{
    public int Id;
    public int SecondId;
    public bool Enable = true;

    private Collider _collider;
    private bool _cancel;
    private MouseOrTouchEvent _cancelEvent = new MouseOrTouchEvent();

    protected virtual void Start()
    {
        _collider = collider;
        InputManager.Instance.OnMouseOrTouchEvent += new InputManager.MouseOrTouchEventDelegate(OnMouseOrTouchEvent);
    }

    private void OnDestroy()
    {
        InputManager.Instance.OnMouseOrTouchEvent -= new InputManager.MouseOrTouchEventDelegate(OnMouseOrTouchEvent);
    }

    private void OnMouseOrTouchEvent(Collider collider, MouseOrTouchEvent mouseOrTouchEvent)
    {
        if (Enable && collider == _collider)
        {
            OnMouseOrTouchSimpleEvent(mouseOrTouchEvent);
            // Each hit flips _cancel and each finished check flips it back, so a check sees true
            // only when no newer hit has flipped it since.
            _cancel = !_cancel;
            // One reused event object is copied into, so a later hit overwrites what a pending
            // check will send.
            _cancelEvent.type = mouseOrTouchEvent.type;
            _cancelEvent.pos = mouseOrTouchEvent.pos;
            _cancelEvent.mouseOrTouchIndex = mouseOrTouchEvent.mouseOrTouchIndex;
            StartCoroutine(checkCancel());
        }
    }

    private IEnumerator checkCancel()
    {
        yield return null;
        if (_cancel)
        {
            if (_cancelEvent.type == MouseOrTouchType.TouchOrMouseDown ||
                _cancelEvent.type == MouseOrTouchType.TouchingOrHold)
            {
                _cancelEvent.type = MouseOrTouchType.CANCEL;
                OnMouseOrTouchSimpleEvent(_cancelEvent);
            }
        }
        _cancel = !_cancel;
    }

    protected abstract void OnMouseOrTouchSimpleEvent(MouseOrTouchEvent mouseOrTouchEvent);
}
