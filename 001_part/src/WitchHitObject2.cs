using UnityEngine;

//need IHitObject to interact with main character - cannot add this interface to the same object
//but it is nice to have two functionable scripts in the same object...
//so need a object to interact with IHitObject, and control hat's collider and vx
public class WitchHitObject2 : PauseableObject, IHitObject {
	public WitchBoss MyWitchBoss;

	private Collider _magicCollider;
	private Transform _transform;

	#region MonoBehavior
	protected override void Start () {
		base.Start();
		_transform = transform;
		// Collider comes from the scene's boss, not MyWitchBoss, so both must be the same object.
		_magicCollider = WitchScene.Instance.MyWitchBoss.MyWitchMagic.collider;
	}

	#endregion

	#region IHitObject implementation
	public Transform PublicTransform {get{return _transform;}}

    public bool IsActive {
        get{return WitchScene.Instance.MyWitchBoss.IsActive;}
    }

	//IsCollideWithHat will be true in only one frame, if the character collider overlap the hat collider - set the bool to false to avoid player damage
    public bool OnMainCharacterHit(Vector3 otherPos, Bounds otherBounds, float minHorizontalOverlapToHit){
		// Contact in the frame the hero also touches the hat is not counted as a hit.
		return !MyWitchBoss.IsCollideWithHatInThisFrame;
    }

    public bool OnBulletHit(Vector3 otherPos){
		return true;
    }
	#endregion

	private void OnTriggerEnter(Collider c){
		// Only the magic projectile's collider triggers the boss handler; other triggers are
		// ignored.
		if(c == _magicCollider)  //touch the magic rocket!!
			WitchScene.Instance.MyWitchBoss.OnMagicEnter();
	}
}
