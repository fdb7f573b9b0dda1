/*
 * Spins the object about its z axis at a per-group speed for the length of a fade. FadeBase
 * enables Update when the fade starts and disables it once Duration has passed.
 */
using UnityEngine;

[System.Serializable]
public class RotateByFadeData : FadeData {
    public float Speed;
}

//rotate a gameobject in the fade event
public class RotateByFade : FadeBase {
    public RotateByFadeData[] RotateByFadeDataArr;

	private Transform _transform;
	private float _fadeSpeed;
	private float _currentSize;
	private RotateByFadeData _rotateByFadeData;

	public override void Start(){
		base.Start();
		_transform = transform;
	}

	protected override void StartFadeSimpleEvent(FadeData fadeData){
		_rotateByFadeData = (RotateByFadeData)fadeData;
	}

	private void Update(){
		// Speed is in degrees per second. No end angle is set, so the object keeps whatever
		// rotation it has reached.
		_transform.Rotate(0, 0, _rotateByFadeData.Speed * Time.deltaTime);
	}

	public override void OnFadeFinished ()
	{
			base.OnFadeFinished ();
	}

	protected override FadeData SearchDataGroups (FadeGroups fadeGroup){
		
		foreach(RotateByFadeData Data in RotateByFadeDataArr ){
			if(fadeGroup == Data.MyFadeGroup){
				return Data;
			}
		}
		return null;
	}
}
