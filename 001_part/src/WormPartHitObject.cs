/*
 * Acts as one segment of the worm boss, reached through WormScene.Instance. It answers hits, plays
 * the clip the boss picks for each move, flips its sprite and freezes that clip while the game is
 * paused.
 */
using UnityEngine;

public class WormPartHitObject : PauseableObject , IHitObject {

	public Animation MyAnimation;
	public Transform ParentTr;

	private Collider _collider;
	private PackedSprite _spr;
	private Transform _transform;

	private bool _isRight = true;
	
	private string _clipName = "noName";

	private Vector3 _dustOffset;

	// Use this for initialization
	void Awake () {
		_collider = collider;
		_transform = transform;

		_spr = GetComponent<PackedSprite>();

		// Moves the dust effect down by half the sprite's height.
		_dustOffset.y = -_spr.height/2;
	}
	
	public Transform PublicTransform {
		get{return _transform;}
	}

	public bool IsActive{
		get{return !WormScene.Instance.MyWormBoss.IsHurt;}
	}

	public bool OnMainCharacterHit(Vector3 otherPos , Bounds otherBounds , float minHorizontalOverlapToHit) {
		// Only the boss's last part reacts, and only to a falling character above its bottom that
		// overlaps it on each side by more than minHorizontalOverlapToHit, unless the character is
		// moving toward that side.
		if(WormScene.Instance.MyWormBoss.PartsArr[WormScene.Instance.MyWormBoss.PartsArr.Length-1] == this)
		{
			if(_collider.bounds.min.y < otherBounds.min.y)
			{
				if(MainCharacter.Instance.Speed.y < 0f)
				{
					if(_collider.bounds.max.x - otherBounds.min.x > minHorizontalOverlapToHit || MainCharacter.Instance.Speed.x > 0f)
					{
						if(otherBounds.max.x - _collider.bounds.min.x > minHorizontalOverlapToHit || MainCharacter.Instance.Speed.x < 0f)
						{
							return WormScene.Instance.MyWormBoss.OnUpHit();
						}				
					}					
				}
			}		
		}
		return true;
	}
	
	public void Move(int moveIndex)
	{
		_clipName = WormScene.Instance.MyWormBoss.MoveDatasArr[moveIndex].MoveAnimName;
		ParentTr.position = WormScene.Instance.MyWormBoss.MoveDatasArr[moveIndex].StartPos;
				
		if(_clipName.CompareTo("WormMove_c") == 0
		|| _clipName.CompareTo("WormMove_f") == 0
		|| _clipName.CompareTo("WormMove_g") == 0
		|| _clipName.CompareTo("WormMove_h") == 0
		|| _clipName.CompareTo("WormMove_j") == 0
		|| _clipName.CompareTo("WormMove_k") == 0
		){
			GameSceneManager.Instance.PlayStoneDustParticle(ParentTr.position + _dustOffset);
		}
				
		MyAnimation.Stop();
		MyAnimation[_clipName].speed = 1f;
		MyAnimation.Play(_clipName);
	}

    public bool OnBulletHit(Vector3 otherPos)
    {
        return true;
    }
		
	public void SetDir(bool right)
	{
		if(_isRight != right) {
			_isRight = right;
			// A negative width mirrors the sprite.
			_spr.SetSize(right? Mathf.Abs(_spr.width): -Mathf.Abs(_spr.width) , _spr.height);
		}
	}
	
	public override void OnPauseResume (bool e)
	{
		base.OnPauseResume (e);
		
		if(e)
		{
			// "noName" means no clip has played yet, so there is no animation state to change.
			if(_clipName != "noName") {
				MyAnimation[_clipName].speed = 1f;
			}
		}
		else
		{
			if(_clipName != "noName") {
				MyAnimation[_clipName].speed = 0f;
			}
		}
	}
}
