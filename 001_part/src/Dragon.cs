/*
 * Controls a ground enemy that either walks or stands still when Speed is 0. When FireDelay is
 * above 0, it spits fireballs at a main character who is in front of it and inside the close area.
 * The attack is a chain of sprite animations driven by the animation-end delegate: waitForAttack,
 * then openMouth with a fireball from the cave or ice pool, then closeMouth, after which it
 * attacks again or walks on. The per-frame delegate plays step sounds and starts attacks from the
 * walk loop. A separate MouthSprite follows facing, reset, death and pause.
 */
using UnityEngine;

public class Dragon : MovingGroundEnemy
{
    public float FireDelay;

    public int WalkAnimIndex;
    public int WaitForAttackAnimIndex;
    public int OpenMouthAnimIndex;
    public int ClosMouthAnimIndex;


    /// <summary>
    /// Token for the ambient sound chain; only a callback carrying the current value continues it.
    /// </summary>
    int _playRandomAudioCount;
    float _playRandomAudioDelay = 2f;
    int _leftStepAudioIndex;
    int _rightStepAudioIndex;


    bool _isAttackType;
    bool _isClose;
    bool _isAttacking;
    bool _fixed;

    public Vector2 FireBallOffset;

    Vector3 _dieMouthSprOffset;
    Vector3 _mouthSprResetOffset;
    Vector3 _fireBallRightOffset;
    Vector3 _fireBallLeftOffset;

    public PackedSprite MouthSprite;

    public BackScnenNames Back;

    Collider _myFiredBallCollider;
    /// <summary>
    /// Holds the fireball just fired: its first obstacle contact with the dragon is ignored and
    /// this field is then cleared. _myFiredBallCollider keeps the same ball for the self-kill
    /// achievement.
    /// </summary>
    Collider _firedBallColliderT;

    protected override void Start()
    {
        base.Start();

        _spr.SetAnimCompleteDelegate( onAnimationEnd );
        _spr.SetAnimFrameDelegate( onEachFrame );

        // Fireball spawn offset, mirrored in x for a left-facing dragon.
        _fireBallRightOffset = _fireBallLeftOffset = FireBallOffset;
        _fireBallLeftOffset.x = -FireBallOffset.x;

        _fixed = ( Speed == 0 );

        _isAttackType = ( FireDelay > 0 );

        _dieMouthSprOffset = _mouthSprResetOffset = MouthSprite.offset;
        // Mouth offset mirrored in y, used together with the flipped mouth height on death.
        _dieMouthSprOffset.y = -MouthSprite.offset.y;

        // Ice levels use their own pair of step sounds; the right step is always the index after
        // the left.
        _leftStepAudioIndex = GameSceneManager.Instance.LevelDataObject.BackScene == BackScnenNames.Ice ? 48 : 45;
        _rightStepAudioIndex = _leftStepAudioIndex + 1;

        MouthSprite.enabled = false;
    }
    
    protected override void ResetMe()
    {
        base.ResetMe();
        
        MouthSprite.SetOffset( _mouthSprResetOffset );
        MouthSprite.SetSize( Mathf.Abs( MouthSprite.width ), Mathf.Abs( MouthSprite.height ) );
		MouthSprite.PlayAnim( MouthSprite.defaultAnim );
        MouthSprite.enabled = false;
        
        _isClose = _isAttacking = false;
    }
    
    protected override void Update()
    {
        if( !_dead )
        {
            if( _fixed )
            {
                // A standing dragon turns every frame to keep the main character in front of it.
                if( ( _right && _transform.position.x > _mainCharacterTransform.position.x ) ||
                   ( !_right && _transform.position.x < _mainCharacterTransform.position.x ) )
                    setDir( !_right );
            }
        }

        base.Update();
    }
    
    protected override void OnTriggerEnter( Collider c )
    {
        if( !_dead )
        {
            if( enabled )
            {
                if( c.CompareTag( GameSceneManager.Instance.ObstacleTag) )
                {
                    // A fireball spawns at the dragon's own mouth, so its first contact is skipped
                    // and cleared; any later hit by it or by another obstacle kills the dragon.
                    if( c != _firedBallColliderT )
                    {
                        SocialManager.Instance.ReportAchievementProgress(AchievementsList.ava_xobstaclekill, 1);
                        ObstacleHitObject o = c.GetComponent( typeof( ObstacleHitObject ) ) as ObstacleHitObject;
                        Die( false, o.PublicTransform.position );
                        if(o.MyType == ObstackleType.CannonBall)
                        {
                            SocialManager.Instance.ReportAchievementProgress(AchievementsList.ava_cannonballkill, 100);
                        }
                        else if(o.MyType == ObstackleType.FireWood)
                        {
                            SocialManager.Instance.ReportAchievementProgress(AchievementsList.ava_firewoodkill, 100);
                        }
                        else if(c == _myFiredBallCollider)
                        {
                            SocialManager.Instance.ReportAchievementProgress(AchievementsList.ava_dragonsuicide, 100);
                        }
                    }
                    else
                        _firedBallColliderT = null;
                }
            }
            else
            {
                if( c.CompareTag( GameSceneManager.Instance.ViewAreaTag ) || c.CompareTag( GameSceneManager.Instance.CloseAreaTag ) )
                {
                    WaitManager.Instance.Wait( _playRandomAudioDelay, playRandomAudio, _playRandomAudioCount );
                    setActiveAll( true );
                    MouthSprite.enabled = true;
                    setDir( _mainCharacterTransform.position.x > _transform.position.x );
                }
            }

            // Runs for active and newly woken dragons alike. A standing dragon attacks at once; a
            // walking one waits for frame 0 of its walk loop in onEachFrame.
            if( c.CompareTag( GameSceneManager.Instance.CloseAreaTag ) && _isAttackType )
            {
                _isClose = true;
                if( _fixed && !_isAttacking )
                    attack();
            }
        }
    }
    
    protected override void OnTriggerExit( Collider c )
    {
        if( c.CompareTag( GameSceneManager.Instance.CloseAreaTag ) )
        {
            if( !_dead && _isAttackType )
            {
                _isClose = false;
            }
        }
        else if( c.CompareTag( GameSceneManager.Instance.FarAreaTag ) )
        {
            if( _dead )
            {
				_gameObject.SetActiveRecursively( false );
            }
            else
            {
                setActiveAll( false );
                MouthSprite.enabled = false;
            }
        }
    }
    
    void playRandomAudio( int count )
    {
        // Each pass increments the counter and schedules itself with the new value. If activation
        // starts a second chain, whichever callback arrives with a stale value stops, so only one
        // chain survives. Every 2 seconds there is about a 25% chance of the sound.
        if( enabled && !_dead && count == _playRandomAudioCount )
        {
            if( Random.value > .75f )
                SoundManager.Instance.SetSFXPitch( SoundManager.Instance.PlaySFX( 43, 1, _transform.position.x ), Random.Range( .8f, 1.2f ) );
            
            WaitManager.Instance.Wait( _playRandomAudioDelay, playRandomAudio, ++_playRandomAudioCount );
        }
    }
    
    void onAnimationEnd( SpriteBase spr )
    {
        if( spr.CurAnimIndex == WaitForAttackAnimIndex )
        {
            SoundManager.Instance.SetSFXPitch( SoundManager.Instance.PlaySFX( 42, 1, _transform.position.x ), Random.Range( .8f, 1.2f ) );
            MouthSprite.PlayAnim("open");
            _spr.PlayAnim("openMouth");                    
 			
 			// Back picks the pool; for any other value no fireball is spawned and both collider
 			// fields keep their old values.
 			switch(Back)
 			{
 			case BackScnenNames.Cave:
 				_myFiredBallCollider = _firedBallColliderT = GameSceneManager.Instance.DragonFireBallCavePool.Ready(_transform.position+ ( _right?_fireBallRightOffset:_fireBallLeftOffset ), _right);
 				break;
 			case BackScnenNames.Ice:
 				_myFiredBallCollider = _firedBallColliderT = GameSceneManager.Instance.DragonFireBallIcePool.Ready(_transform.position+ ( _right?_fireBallRightOffset:_fireBallLeftOffset ), _right);
 				break;
 			}
 		}
        else if( spr.CurAnimIndex == OpenMouthAnimIndex )
        {
            MouthSprite.PlayAnim("close", 0);
            MouthSprite.PauseAnim();
            _spr.PlayAnim("closeMouth");
        }
        else if( spr.CurAnimIndex == ClosMouthAnimIndex )
        {
            // Repeats the attack while the character is still close and not behind the dragon,
            // where equal x counts as in front. Otherwise a walking dragon resumes walking and the
            // attack flag clears.
            if( _isClose && 
                ( ( _right && _transform.position.x <= _mainCharacterTransform.position.x ) || 
                  ( !_right && _transform.position.x >= _mainCharacterTransform.position.x ) ) )
                attack();
            else
            {
                if( !_fixed )
                {
                    _speed.x = _right?Speed:-Speed;
                    _spr.PlayAnim("walk",1);
                    MouthSprite.PlayAnim("close", 1);
                }
                _isAttacking = false;
            }
        }
    }
    
    void onEachFrame( SpriteRoot sprt, int frameNum )
    {
        if( enabled )
        {
            if( _spr.CurAnimIndex == WalkAnimIndex )
            {
                if( frameNum == 3 )
                {
                    SoundManager.Instance.SetSFXPitch( SoundManager.Instance.PlaySFX( _leftStepAudioIndex, 1, _transform.position.x ), Random.Range( .8f, 1.2f ) );
                }
                else if( frameNum == 7 )
                {
                    SoundManager.Instance.SetSFXPitch( SoundManager.Instance.PlaySFX( _rightStepAudioIndex, 1, _transform.position.x ), Random.Range( .8f, 1.2f ) );
                }
                else if( frameNum == 0 && !_isAttacking && _isClose)
                {
                    // Frame 0 of each walk cycle is the only point where a walking dragon starts
                    // an attack, and only with the character strictly ahead.
                    if( ( _right && _transform.position.x < _mainCharacterTransform.position.x ) || 
                        ( !_right && _transform.position.x > _mainCharacterTransform.position.x ) )
                    {
                        _spr.PauseAnim();
                        attack();
                    }
                }
            }
        }
    }
    
    void attack()
    {
        _isAttacking = true;
        _speed.x = 0;
        MouthSprite.PauseAnim();
        _spr.PlayAnim("waitForAttack");                
    }
    
    protected override void setDir( bool right )
    {
        if( _right != right )
        {
            base.setDir( right );
            // Facing right is drawn with a negative mouth width; ResetMe restores the positive
            // size.
            MouthSprite.SetSize( right?-Mathf.Abs( MouthSprite.width ):Mathf.Abs( MouthSprite.width ), MouthSprite.height );
        }
    }
    
    public override void Die( bool jumpDie, Vector3 otherPos )
    {
        base.Die( jumpDie, otherPos );
		// Checked after base.Die, so the mouth plays its death pose only while the dragon is still
		// enabled.
		if( enabled )
		{
			MouthSprite.DoAnim("die");
			MouthSprite.SetSize( MouthSprite.width, -MouthSprite.height );
			MouthSprite.SetOffset( _dieMouthSprOffset );
		}
    }
    
    public override bool OnUpHit( Vector3 characterPos )
    {
        SocialManager.Instance.ReportAchievementProgress(AchievementsList.ava_jumpondragon, 100);
        return true;
    }
    
    public override void OnPauseResume(bool e)
    {
        base.OnPauseResume(e);
        MouthSprite.enabled = e;
    }
}
