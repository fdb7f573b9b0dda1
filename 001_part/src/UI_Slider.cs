/*
 * Horizontal slider knob dragged in world x between StartTransform and EndTransform, exposing its
 * place as SliderValue from 0 to 1. On press the box collider centre stores the grab offset, so
 * the knob keeps that offset under the pointer while held. Any other event type clears the offset
 * and ends the drag, and every event still goes to UI_Manager.
 */
using UnityEngine;

public class UI_Slider : UI_BaseClass
{
    public Transform StartTransform;
    public Transform EndTransform;

    private Transform _transform;
    private BoxCollider _boxCollider;
    private Vector3 _tVector3;
    private bool _isTouched;
    private float _sliderValue;
    private float _delta;

    private void Awake()
    {
        _transform = transform;
        _boxCollider = GetComponent<BoxCollider>();
        // World-x span taken once at wake; later moves of the end markers are not picked up.
        _delta = EndTransform.position.x - StartTransform.position.x;
    }

    protected override void OnMouseOrTouchSimpleEvent(MouseOrTouchEvent mouseOrTouchEvent)
    {
        if (mouseOrTouchEvent.type == MouseOrTouchType.TouchOrMouseDown)
        {
            _isTouched = true;
            _tVector3 = mouseOrTouchEvent.pos - _transform.position;
            _tVector3.z = 0f;
            _boxCollider.center = _tVector3;
        }
        else if (mouseOrTouchEvent.type == MouseOrTouchType.TouchingOrHold)
        {
            if (_isTouched)
            {
                _tVector3 = _transform.position;
                // Subtracts the stored grab offset so the knob does not jump to the pointer.
                _tVector3.x = mouseOrTouchEvent.pos.x - _boxCollider.center.x;
                if (_tVector3.x > EndTransform.position.x)
                {
                    _tVector3.x = EndTransform.position.x;
                }
                else if (_tVector3.x < StartTransform.position.x)
                {
                    _tVector3.x = StartTransform.position.x;
                }
                _transform.position = _tVector3;
                // Example: start x 0, end x 4 and knob at 3 give 3 / 4 = 0.75.
                _sliderValue = (_tVector3.x - StartTransform.position.x) / _delta;
            }
        }
        else
        {
            _boxCollider.center = CoreManager.Vector3Zero;
            _isTouched = false;
        }
        UI_Manager.Instance.ReceiveMouseTouchEvent(this, mouseOrTouchEvent);
    }

    public float SliderValue
    {
        get
        {
            return _sliderValue;
        }
        set
        {
            _sliderValue = value;
            _tVector3 = _transform.position;
            // Inverts that mapping without clamping, so a value of 1.5 puts the knob past the end
            // marker.
            _tVector3.x = value * _delta + StartTransform.position.x;
            _transform.position = _tVector3;
        }
    }
}
