/*
 * Scrolls ScrollObject so that one entry of ItemsArr at a time lines up with this object's
 * position. Motion runs along the segment between two neighbouring items, and when a step would
 * carry an item past the centre the strip snaps onto it and the segment shifts one place. Pointer
 * events drag the strip directly. Release sets _moveSpeed and enables the component, and Update
 * then coasts and snaps until stopMove disables it. A tap with little drag on a resting strip is
 * passed to UI_Manager as a selection.
 */
using UnityEngine;
 
public class ItemScroller : UI_BaseClass {

	public float MoveSpeedDecAcc;
	/// <summary>
	/// Smallest speed magnitude while coasting; speed is clamped to plus or minus this rather than
	/// reaching zero, so the strip keeps moving until it snaps onto an item.
	/// </summary>
	public float MinSpeed;
	/// <summary>
	/// Compared with a squared distance, so 50 allows about 7 units of drift from the first touch
	/// before a tap stops counting as a selection.
	/// </summary>
	public float ItemSelectSensitive = 50;
		
	public Transform ScrollObject;
	
	public Transform[] ItemsArr;

	/// <summary>
	/// Items bounding the current segment; the code keeps _nextItemIndex equal to _prevItemIndex +
	/// 1.
	/// </summary>
	private int _prevItemIndex;
	private int _nextItemIndex;
	private int _lastNextItemIndex;

	private int _currentItem;
	
	private Transform _transform;
	
	
	/// <summary>
	/// Unit direction from the prev item to the next with z zeroed; positive speed moves the strip
	/// along it, bringing the prev item back toward the centre.
	/// </summary>
	private Vector3 _normalizedMoveDirVector;
	
	private Vector3 _lastTouchPosition;
	private Vector3 _touchPositionBeforeLast;

	private Vector3 _tVector3;
	
	private Vector3 _nextFrameDelta;
	
	private float _moveSpeed;
	
	private Vector3 _firstTouchPosition;

	private float _tFloat;
	private bool _canItemSelected = true;
	
	private bool _touched;
	
	// Use this for initialization
	void Awake () {
		
		_transform = transform;
		
		_currentItem = 0;
		
		_prevItemIndex = _currentItem;
		// ItemsArr needs at least two entries, since index 1 is read below.
		_nextItemIndex = _currentItem + 1;
		
		_lastNextItemIndex = ItemsArr.Length - 1;
		
		_normalizedMoveDirVector = (ItemsArr[_nextItemIndex].position - ItemsArr[_prevItemIndex].position).normalized;
		_normalizedMoveDirVector.z = 0f;
	}
	
	// Use this for initialization
	protected override void Start () {
		base.Start();
		// Disabled so Update runs only after a release has set a speed.
		enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		
		
		if(_moveSpeed > 0f)
		{
			// With a deceleration of 10 and a 0.02 s frame, speed loses 0.2 per frame until
			// clamped.
			_moveSpeed -= MoveSpeedDecAcc * Time.deltaTime;
			
			if(_moveSpeed < MinSpeed)
			{
				_moveSpeed = MinSpeed;
			}
		}
		else if (_moveSpeed < 0f)
		{
			_moveSpeed += MoveSpeedDecAcc * Time.deltaTime;
			
			if(_moveSpeed > -MinSpeed)
			{
				_moveSpeed = -MinSpeed;
			}
		}
		
		_nextFrameDelta = _normalizedMoveDirVector * _moveSpeed * Time.deltaTime;
		
		// Negative speed advances toward the next item; if this step would carry it past the
		// centre, snap onto it and shift the segment forward.
		if((Vector2.Dot((Vector2)(ItemsArr[_nextItemIndex].position - _transform.position + _nextFrameDelta) , (Vector2)_normalizedMoveDirVector) < 0f))
		{
			if(_nextItemIndex < _lastNextItemIndex)
			{
				_prevItemIndex = _nextItemIndex ++;
				
				_normalizedMoveDirVector = (ItemsArr[_nextItemIndex].position - ItemsArr[_prevItemIndex].position).normalized;
				_normalizedMoveDirVector.z = 0f;
				
				_tVector3 = -ItemsArr[_prevItemIndex].localPosition;
				
				// Stops only once the coast has slowed to the minimum; a faster strip snaps here
				// and coasts on into the next segment.
				if(_moveSpeed >= -MinSpeed)
				{
					stopMove();
					_currentItem = _prevItemIndex;
				}
			}
			else
			{
				// At the last item there is nowhere further to go, so snap and stop.
				_tVector3 = -ItemsArr[_nextItemIndex].localPosition;
				stopMove();
				
				_currentItem = _nextItemIndex;
			}
			
			// Only x and y follow the item; the strip keeps its own depth.
			_tVector3.z = ScrollObject.localPosition.z;
			ScrollObject.localPosition = _tVector3;
		}
		else if(Vector2.Dot((Vector2)(ItemsArr[_prevItemIndex].position - _transform.position + _nextFrameDelta) , (Vector2)_normalizedMoveDirVector) > 0f)
		{
			if(_prevItemIndex > 0)
			{
				_nextItemIndex = _prevItemIndex --;
				
				_normalizedMoveDirVector = (ItemsArr[_nextItemIndex].position - ItemsArr[_prevItemIndex].position).normalized;
				_normalizedMoveDirVector.z = 0f;
				
				_tVector3 = -ItemsArr[_nextItemIndex].localPosition;
				
				if(_moveSpeed <= MinSpeed)
				{
					stopMove();
					_currentItem = _nextItemIndex;
				}
			}
			else
			{	
				_tVector3 = -ItemsArr[_prevItemIndex].localPosition;
				stopMove();
				
				_currentItem = _prevItemIndex;
			}
			
			_tVector3.z = ScrollObject.localPosition.z;
			ScrollObject.localPosition = _tVector3;
		}
		else
		{		
			ScrollObject.Translate(_nextFrameDelta);
		}
		
	}

	protected override void OnMouseOrTouchSimpleEvent(MouseOrTouchEvent mouseOrTouchEvent)
	{
		switch(mouseOrTouchEvent.type)
		{
		case MouseOrTouchType.TouchOrMouseDown :
			_touched = true;
			
			// A press on a moving strip only stops it and cannot become a selection.
			_canItemSelected = _moveSpeed == 0f;
			
			stopMove();
			
			_touchPositionBeforeLast = _lastTouchPosition = _firstTouchPosition = mouseOrTouchEvent.pos;
			break;
			
		case MouseOrTouchType.TouchingOrHold :
			if(_touched) {
				
				// The pointer delta is projected onto the segment direction, so sideways movement
				// is ignored; the checks below snap and shift like Update but never stop motion.
				_nextFrameDelta = _normalizedMoveDirVector * Vector2.Dot(_normalizedMoveDirVector , (Vector2)(mouseOrTouchEvent.pos - _lastTouchPosition));
				
				if((Vector2.Dot((Vector2)(ItemsArr[_nextItemIndex].position - _transform.position + _nextFrameDelta) , (Vector2)_normalizedMoveDirVector) < 0f))
				{
					if(_nextItemIndex < _lastNextItemIndex)
					{
						_prevItemIndex = _nextItemIndex ++;
						
						_normalizedMoveDirVector = (ItemsArr[_nextItemIndex].position - ItemsArr[_prevItemIndex].position).normalized;
						_normalizedMoveDirVector.z = 0f;
						
						_tVector3 = -ItemsArr[_prevItemIndex].localPosition;
					}
					else
					{
						_tVector3 = -ItemsArr[_nextItemIndex].localPosition;
					}
					
					_tVector3.z = ScrollObject.localPosition.z;
					ScrollObject.localPosition = _tVector3;
				}
				else if(Vector2.Dot((Vector2)(ItemsArr[_prevItemIndex].position - _transform.position + _nextFrameDelta) , (Vector2)_normalizedMoveDirVector) > 0f)
				{
					if(_prevItemIndex > 0)
					{
						_nextItemIndex = _prevItemIndex --;
						
						_normalizedMoveDirVector = (ItemsArr[_nextItemIndex].position - ItemsArr[_prevItemIndex].position).normalized;
						_normalizedMoveDirVector.z = 0f;
						
						_tVector3 = -ItemsArr[_nextItemIndex].localPosition;
					}
					else
					{	
						_tVector3 = -ItemsArr[_prevItemIndex].localPosition;
					}
					
					_tVector3.z = ScrollObject.localPosition.z;
					ScrollObject.localPosition = _tVector3;
				}
				else
				{		
					ScrollObject.Translate(_nextFrameDelta);
				}
				

			} else {
			
				// A hold with no prior press starts a touch here.
				_touched = true;
			
				_firstTouchPosition = mouseOrTouchEvent.pos;
				_canItemSelected = true;
			}
			
			_touchPositionBeforeLast = _lastTouchPosition;
			_lastTouchPosition = mouseOrTouchEvent.pos;
			
			if(_canItemSelected)
			{
				if((_firstTouchPosition - mouseOrTouchEvent.pos).sqrMagnitude > ItemSelectSensitive)
				{
					_canItemSelected = false;
				}
			}
			break;
		case MouseOrTouchType.DetouchOrMouseUp :
		case MouseOrTouchType.CANCEL :
			
			// Projected travel since the sample before the last one, divided by frame time and
			// signed: 3 units over 0.02 s gives a speed of 150.
			_tFloat = Vector2.Dot(_normalizedMoveDirVector , (Vector2)(mouseOrTouchEvent.pos - _touchPositionBeforeLast));
			if(_tFloat != 0f && !_canItemSelected) {
				_moveSpeed = ((_normalizedMoveDirVector * _tFloat)).magnitude / Time.deltaTime * Mathf.Sign(_tFloat);
			} else {
				// A tap or zero flick settles toward the nearer item: MinSpeed returns to the prev
				// item, -MinSpeed goes on to the next.
				_moveSpeed = (_transform.position - ItemsArr[_prevItemIndex].position).sqrMagnitude < (_transform.position - ItemsArr[_nextItemIndex].position).sqrMagnitude? MinSpeed : -MinSpeed;
			}

			if(_canItemSelected) {
				UI_Manager.Instance.ReceiveMouseTouchEvent(this , mouseOrTouchEvent);
			}
			
			// Update now coasts or settles and disables itself through stopMove.
			enabled = true;
			_touched = false;
			break;
		}
	}

	private void stopMove()
	{
		_moveSpeed = 0f;
		enabled = false;
	}
	
	public int CurrentItem
	{
		get { return _currentItem;}
		// Jumps to an item: 3 gives prev 2 and next 3, while 0 gives prev 0 and next 1, then the
		// strip snaps so that item sits at the centre.
		set 
		{ 
			_currentItem = value;
			
			if(_currentItem > 0)
			{
				_prevItemIndex = _currentItem - 1;
				_nextItemIndex = _currentItem;
			}
			else
			{
				_prevItemIndex = _currentItem;
				_nextItemIndex = _currentItem + 1;
			}
			
			
			_normalizedMoveDirVector = (ItemsArr[_nextItemIndex].position - ItemsArr[_prevItemIndex].position).normalized;
			_normalizedMoveDirVector.z = 0f;
			
			_tVector3 = -ItemsArr[_currentItem].localPosition;
			_tVector3.z = ScrollObject.localPosition.z;
			ScrollObject.localPosition = _tVector3;
		}
	}
}
