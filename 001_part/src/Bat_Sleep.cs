/*
 * Drives a bat that hangs asleep until a close-area trigger wakes it. It then homes in on the main
 * character in the XY plane at Speed, while a short vertical wobble is added on top; swapShort
 * flips that wobble every ShortDuration seconds on a WaitManager timer. ResetMe puts the bat back
 * to sleep with zero speed.
 */
using UnityEngine;

public class Bat_Sleep : AirEnemy
{
    public float SpeedShortY;
    public float ShortDuration;
    
    Vector3 _delta;
    float _ShortSpeedY;
    
    bool _upShort = true;
    bool _sleep = true;
    
    protected override void Start()
    {
        base.Start();
        
        // Runs after base.Start so the sleeping bat starts with no horizontal speed.
        _speed.x = 0;
    }
    
    protected override void Update()
    {
        if( !_dead )
        {
            if( !_sleep )
            {
                // Depth is zeroed before normalizing so all of Speed goes into the XY chase: a
                // delta of (3, 4) with Speed 5 gives (3, 4), and a wobble of 0.5 makes y 4.5.
                _delta = _mainCharacterTransform.position-_transform.position;
                _delta.z = 0;
	            _speed = Vector3.Normalize( _delta ) * Speed;
                
                _speed.y += _ShortSpeedY;
            }
        }
        
        base.Update();  
    }
    
    protected override void ResetMe()
    {
        base.ResetMe();
        _speed.x = 0;
        _speed.y = 0;
        _upShort = _sleep = true;
    }
    
    void swapShort(int count)
    {
        if( enabled && !_dead )
        {
            _upShort = !_upShort;
            SoundManager.Instance.SetSFXPitch( SoundManager.Instance.PlaySFX(_upShort?19:18, 1, _transform.position.x), Random.Range( .8f, 1.2f ) );
            // Only stores the wobble term; Update adds it to the chase velocity each frame.
            _ShortSpeedY = _upShort?SpeedShortY:-SpeedShortY;
            WaitManager.Instance.Wait( ShortDuration, swapShort );
        }
    }
    
    protected override void OnTriggerEnter( Collider c )
    {
        if( !_dead )
        {
            if( enabled )
            {
                if( c.CompareTag( GameSceneManager.Instance.ObstacleTag) )
                {
                    SocialManager.Instance.ReportAchievementProgress(AchievementsList.ava_xobstaclekill, 1);
                    ObstacleHitObject o = c.GetComponent( typeof( ObstacleHitObject ) ) as ObstacleHitObject;
                    Die( false, o.PublicTransform.position );
                    if(o.MyType == ObstackleType.CannonBall)
                    {
                        SocialManager.Instance.ReportAchievementProgress(AchievementsList.ava_cannonballkill, 100);
                    }
                    else if(o.MyType == ObstackleType.BurningStoene)
                    {
                        SocialManager.Instance.ReportAchievementProgress(AchievementsList.ava_burningstonekillbat, 100);
                    }
                    else if(o.MyType == ObstackleType.FireWood)
                    {
                        SocialManager.Instance.ReportAchievementProgress(AchievementsList.ava_firewoodkill, 100);
                    }
                }
            }
            else
            {            
                if( c.CompareTag( GameSceneManager.Instance.ViewAreaTag )||c.CompareTag( GameSceneManager.Instance.CloseAreaTag ) )
                    setActiveAll( true );
            }
                
            // Checked whether or not the bat is enabled, so a close-area entry wakes it even when
            // the view area has already activated it.
            if( _sleep )
            {
                if( c.CompareTag( GameSceneManager.Instance.CloseAreaTag ) )
                {
                    _sleep = false;
                    _spr.PlayAnim("fly");
                    swapShort( 0 );
                }
            }
        }
    }
    
    protected override void OnTriggerExit( Collider c )
    {
        if( c.CompareTag( GameSceneManager.Instance.FarAreaTag ) )
        {
            if( _dead )
            {
                enabled = false;
                _gameObject.SetActiveRecursively(false);
            }
            else
            {
                // On leaving the far area, only a sleeping living bat is parked; an awake one
                // keeps chasing.
                if( _sleep )
                    setActiveAll( false );
            }
        }
    }
    
    public override bool OnUpHit( Vector3 characterPos )
    {
        Die( true, characterPos );
        return false;
    }
}
