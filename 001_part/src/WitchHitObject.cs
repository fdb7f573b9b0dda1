using UnityEngine;

public class WitchHitObject : PauseableObject, IHitObject {
	private Collider _collider;
	private Transform _transform;
	private WitchBoss _witchBoss;

	private void Awake(){
		_collider = collider;
		_transform = transform;
		_witchBoss = GetComponent<WitchBoss>();
	}

	#region IHitObject implementation
	public Transform PublicTransform {get{return _transform;}}

    public bool IsActive {
        get{return _witchBoss.IsActive;}

    }

    public bool OnMainCharacterHit(Vector3 otherPos, Bounds otherBounds, float minHorizontalOverlapToHit){
		//The order of all the first three if statement should not be changed - 1) being touch from above 2) overlaping range is not too small 3) and from above refer to hori movement direction
		if(_collider.bounds.min.y < otherBounds.min.y){
			if(_witchBoss.Speed.y > MainCharacter.Instance.Speed.y){
				// Both overlap margins must exceed minHorizontalOverlapToHit, so edge touches
				// count as a hit on the hero.
				if(_collider.bounds.max.x - otherBounds.min.x > minHorizontalOverlapToHit) {
					if(otherBounds.max.x - _collider.bounds.min.x > minHorizontalOverlapToHit) {
						// The boss decides the result, so the stomp outcome depends on its own
						// state.
						return _witchBoss.OnUpHit();
					}
				}
			}
		}

		// Any contact that is not a stomp hurts the hero.
		return true;
    }

    public bool OnBulletHit(Vector3 otherPos){
		// Bullets do not damage this boss and count as hitting the hero.
		return true;
    }
	#endregion
}
