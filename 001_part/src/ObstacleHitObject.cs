using UnityEngine;

public enum ObstackleType{
	Normal,
	NoDoubleJump,
	BottomSpike,   //休息區 - same hit event... name just for level design...
	Static,
	CannonBall,
	BurningStoene,
	DragonFireBall,
	FireWood
}

/// <summary>
/// What the hero and bullets can hit, found on a collider by GetComponent. OnMainCharacterHit
/// returns true when the contact hurts the hero; OnBulletHit returns true when the bullet did not
/// kill the object (the bullet then plays the hit particle).
/// </summary>
public interface IHitObject {
	Transform PublicTransform {get;}
	bool IsActive {get;}
	bool OnMainCharacterHit(Vector3 otherPos, Bounds otherBounds, float minHorizontalOverlapToHit);
	bool OnBulletHit(Vector3 otherPos);
}

/// <summary>
/// Obstacles are always active and hurt the hero on any contact; MyType is not read here.
/// </summary>
public class ObstacleHitObject : MonoBehaviour, IHitObject {
	public ObstackleType MyType;

	private Transform _transform;

	private void Awake(){
		_transform = transform;
	}

	#region IHitObject implementation

	public Transform PublicTransform {get{return _transform;}}

    public bool IsActive {
		get{return true;}
    }

    //these thress functions are all meanless - just called as empty event
    public bool OnMainCharacterHit(Vector3 otherPos, Bounds otherBounds, float minHorizontalOverlapToHit){
        // Always true: touching an obstacle always hurts.
        return true;
    }

    public bool OnBulletHit(Vector3 otherPos){
		return true;
    }
	#endregion
}
