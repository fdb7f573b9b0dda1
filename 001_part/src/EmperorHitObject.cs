/*
 * Exposes the emperor boss to hero and bullet hit checks: every contact with the hero counts as a
 * hit, and a bullet never kills it.
 */
using UnityEngine;

public class EmperorHitObject : PauseableObject, IHitObject {
	private EmperorBoss _emperorBoss;
	private Transform _transform;

	private void Awake(){
		_transform = transform;
		_emperorBoss = GetComponent<EmperorBoss>();
	}

	#region IHitObject implementation

	public Transform PublicTransform {get{return _transform;}}

	/// <summary>
	/// False while the boss on this object is hurt or dead.
	/// </summary>
	public bool IsActive{
		get{return !_emperorBoss.IsHurt && !_emperorBoss.IsDead;}
	}

	//is always hit
	public bool OnMainCharacterHit (Vector3 otherPos, Bounds otherBounds, float minHorizontalOverlapToHit){
		return true;
	}

	//is always hit
	public bool OnBulletHit (Vector3 otherPos){
		return true;
	}
	#endregion
}
