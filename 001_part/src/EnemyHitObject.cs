using UnityEngine;

public class EnemyHitObject : MonoBehaviour, IHitObject {
	private Enemy _enemy;
	private Collider _collider;
	private Transform _transform;

	private void Awake(){
		_enemy = GetComponent<Enemy>();
		_collider = collider;
		_transform = transform;
	}

	#region IHitObject implementation
	public Transform PublicTransform{get{return _transform;}}

    public bool IsActive {
        get{
			return !_enemy.IsDead;
        }
    }

    public bool OnMainCharacterHit(Vector3 otherPos, Bounds otherBounds, float minHorizontalOverlapToHit){
		// In god mode any contact kills the enemy and the hero is not hurt.
		if(MainCharacter.Instance.IsGodMode){
			SocialManager.Instance.ReportAchievementProgress(AchievementsList.ava_godkillxenemies, 5);
			_enemy.Die(false, otherPos);
			return false;
		}
		//The order of all the first three if statement should not be changed - 1) being touch from above 2) overlaping range is not too small 3) and from above refer to hori movement direction
		if(_collider.bounds.min.y < otherBounds.min.y){
			if(_enemy.EnemySpeed.y > MainCharacter.Instance.Speed.y){
				// More than minHorizontalOverlapToHit of overlap, or the two moving toward each other, on each side.
				if(_collider.bounds.max.x - otherBounds.min.x > minHorizontalOverlapToHit || _enemy.EnemySpeed.x <= 0 && MainCharacter.Instance.Speed.x > 0)
				{
					if(otherBounds.max.x - _collider.bounds.min.x > minHorizontalOverlapToHit || _enemy.EnemySpeed.x >= 0 && MainCharacter.Instance.Speed.x < 0)
					{
						//_enemy.OnUpHit may increase the SpeedIndex
						bool result = _enemy.OnUpHit(otherPos);
						if(!result){
							SocialManager.Instance.ReportAchievementProgress(AchievementsList.ava_jumpkillxenemies, 0.5f);
							SocialManager.Instance.ReportAchievementProgress(AchievementsList.ava_jumpkillyenemies, 0.25f);
						}
						return result;
					}
				}
			}
		}
		// Any other contact hurts the hero.
		return true;
    }

    public bool OnBulletHit(Vector3 otherPos){
		SocialManager.Instance.ReportAchievementProgress(AchievementsList.ava_gunkillxtimes, 1);
		_enemy.Die(false, otherPos);
		// Bullets always kill and never count as hitting the hero.
		return false;
    }

	#endregion
}
