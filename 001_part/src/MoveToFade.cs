using UnityEngine;

[System.Serializable]
public class MoveToData : FadeData {
    public Vector2 EndPosition;
}

//this fade will slow down when it is closer to the target
public class MoveToFade : FadeBase {
    public MoveToData[] MoveToDataArr;

	private float _bounceTime;
    private Vector2 _acc; //normal acc
    private Vector2 _bounceAcc; //acc before target
    private Vector2 _speed;
    private Vector2 _tVector2; //tmp - target position
	private Vector3 _endPosition;
	private Transform _transform;
	private MoveToData _moveToData;
    private bool _firstBounce;

	//these two values are added by edit time, may change during development
	private float _bounceTimeRatio = 0.8f;  //the ratio of the time before target
	private float _bounceDistanceRatio = 0.9f;  //the ratio of the movement before target


	public override void Start(){
		base.Start();
		_transform = transform;
	}

	protected override void StartFadeSimpleEvent(FadeData fadeData){
		_moveToData = (MoveToData)fadeData;
		_endPosition = _moveToData.EndPosition;
		// EndPosition is 2D, so the current z is kept.
		_endPosition.z = _transform.localPosition.z;  //same z value

		_tVector2.x = _moveToData.EndPosition.x - _transform.localPosition.x;
		_tVector2.y = _moveToData.EndPosition.y - _transform.localPosition.y;
		// Covers 90% of the distance in 80% of the time from rest: d = a t^2 / 2 solved for a.
		_acc = 2 * _bounceDistanceRatio * _tVector2 / (_moveToData.Duration * _moveToData.Duration * _bounceTimeRatio * _bounceTimeRatio);  //method from calculatin function, not important but worth mention
		// Second-phase acceleration for the remaining 10% of the distance in the last 20% of the
		// time.
		_bounceAcc = 2 * _acc * _bounceTimeRatio * ((1 - _bounceDistanceRatio) / _bounceDistanceRatio * (0.5f * _bounceTimeRatio) + _bounceTimeRatio - 1)
            / ((1 - _bounceTimeRatio) * (1 - _bounceTimeRatio));

		_speed = CoreManager.Vector2Zero;

		_bounceTime = Time.time + _bounceTimeRatio * _moveToData.Duration;
		_firstBounce = true;
	}

	//a simple 2d fake gravity trace
	private void Update(){
		// Moves in the parent's space, where the offset to EndPosition was measured.
		_transform.localPosition += new Vector3(_speed.x * Time.deltaTime, _speed.y * Time.deltaTime, 0);

        if (Time.time > _bounceTime) {
            // One frame at the crossover keeps speed unchanged before the second acceleration
            // starts.
            if (_firstBounce) {  //as soon as pass the _bounceTime once, set _bounceAcc to newtral, keep the speed
                _firstBounce = false;
            }else {
                _speed += _bounceAcc * Time.deltaTime;
            }
        } else {
            _speed += _acc * Time.deltaTime;
        }
	}

	public override void OnFadeFinished ()
	{
		base.OnFadeFinished ();
		// Snaps to the exact target, since the frame-stepped path only approximates it.
		_transform.localPosition = _endPosition;
	}

	protected override FadeData SearchDataGroups (FadeGroups fadeGroup){
		
		foreach(MoveToData Data in MoveToDataArr ){
			if(fadeGroup == Data.MyFadeGroup){
				return Data;
			}
		}
		return null;
	}
}
