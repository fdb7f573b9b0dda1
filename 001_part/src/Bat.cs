/*
 * Moves a flying enemy vertically by adding two motions: a long sweep between local height 0 and
 * the local height of EndTransform, and a short up-down wobble flipped every ShortDuration seconds
 * by a WaitManager timer. Update flips the long sweep at its ends and swapShort flips the wobble,
 * and both rebuild _speed.y through changeSpeed. The bat stays dormant until a view-area trigger
 * wakes it. Without EndTransform only the wobble runs.
 */
using UnityEngine;

public class Bat : AirEnemy
{
    public float SpeedShortY;
    public float ShortDuration;
    public float SpeedLongY;
    public Transform EndTransform;
    
    bool _upShort = true;
    bool _upLong = true;
    
    /// <summary>
    /// True when there is no EndTransform; Update then never flips the long sweep.
    /// </summary>
    bool _fixed;
    
    protected override void Start()
    {
        if( EndTransform )
        {
            _fixed = false;
            // Gives SpeedLongY the sign that points toward the end marker, so the bat starts
            // heading to EndTransform: with SpeedLongY 2 and the marker at local y -3, it becomes
            // -2.
            SpeedLongY = EndTransform.localPosition.y>0?SpeedLongY:-SpeedLongY;
        }
        else
            _fixed = true;
        
        _speed.y = SpeedLongY+ SpeedShortY;
        
        base.Start(); 
    }

    protected override void ResetMe()
    {
        base.ResetMe();
        _speed.y = SpeedLongY+ SpeedShortY;
        _upShort = _upLong = true;
    }
    
    protected override void Update()
    {
        if( !_fixed && !_dead )
        {
            // The end marker can lie above or below local 0, so the two branches mirror each
            // other. With the marker at 3, a bat heading out flips once its local y passes 3, and
            // a bat heading back flips once y drops below 0.
            if( EndTransform.localPosition.y>0)
            {
                if( _upLong )
                {
                    if( _transform.localPosition.y > EndTransform.localPosition.y )
                        swapLong();
                }
                else
                {
                    if( _transform.localPosition.y < 0 )
                        swapLong();
                }
            }
            else
            {
                if( _upLong )
                {
                    if( _transform.localPosition.y < EndTransform.localPosition.y )
                        swapLong();
                }
                else
                {
                    if( _transform.localPosition.y > 0 )
                        swapLong();
                }
            }
        }
        
        base.Update();
    }

    void swapShort(int count)
    {
        // Ends the self-rescheduling chain once the bat is disabled or dead; nothing else cancels
        // the pending wait.
        if( enabled && !_dead )
        {
            _upShort = !_upShort;
            SoundManager.Instance.SetSFXPitch( SoundManager.Instance.PlaySFX(_upShort?19:18, 1, _transform.position.x), Random.Range( .8f, 1.2f ) );
            changeSpeed();
            WaitManager.Instance.Wait( ShortDuration, swapShort );
        }
    }
    
    void swapLong()
    {
        _upLong = !_upLong;
        changeSpeed();
    }

    void changeSpeed()
    {
        // Sums both motions with their current signs: with SpeedLongY 2 and SpeedShortY 0.5,
        // heading out while the wobble points down gives 2 - 0.5 = 1.5.
        _speed.y = _upLong?SpeedLongY:-SpeedLongY;
        _speed.y += _upShort?SpeedShortY:-SpeedShortY;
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
                    else if(o.MyType == ObstackleType.BurningStoene || o.MyType == ObstackleType.DragonFireBall)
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
                // A disabled living bat reacts only to the view area: it wakes, starts the wobble
                // chain and turns to face the main character.
                if( c.CompareTag( GameSceneManager.Instance.ViewAreaTag ) )
                {
                    _activatedOnce = true;
                    setActiveAll( true );
                
                    swapShort( 0 );
                
                    setDir(_mainCharacterTransform.position.x>_transform.position.x);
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
                // On leaving the far area, a living bat with zero Speed only has its parts
                // switched off, while a moving one has its whole object deactivated.
                if( Speed == 0 )
                    setActiveAll( false );
                else
                {
                    if( enabled )
                    {
                        enabled = false;
                        _gameObject.SetActiveRecursively(false);
                    }
                }
            }
        }
    }
    
    public override bool OnUpHit( Vector3 characterPos )
    {
        Die( true, characterPos );
        return false;
    }
}
