/*
 * Flies an enemy in a rising and falling wave around its starting height and can carry a bomb.
 * Update switches between a raise phase and a fall phase when the bird passes TargetY above or
 * below _firstY. In each phase it adds vertical acceleration up to a cap and eases horizontal
 * speed toward that phase's target with SmoothDamp. A view-area trigger activates the bird, picks
 * its facing, signs the horizontal speeds and arms the bomb enabler. Leaving the far area, dying
 * and ResetMe all stop the raise sound through _soundIndex.
 */
using UnityEngine;

public class Bird : AirEnemy
{
    public float RaiseAccY;
    public float FallAccY;
    public float RaiseSpeedX;
    public float FallSpeedX;
    public float TargetY;
    public float RaiseMaxSpeedY;
    public float FallMaxSpeedY;
    public float SmoothTimeX;
    /// <summary>
    /// When set, horizontal speed stays 0, and on the far-area exit a living bird is parked with
    /// setActiveAll instead of being deactivated.
    /// </summary>
    public bool Fixed;

    public Bomb MyBomb;
    public GameObject BombEnabler;


    float _firstY;
    /// <summary>
    /// SmoothDamp state shared by both phases; ResetMe sets it back to 0.
    /// </summary>
    float _curVeclocity;

    Transform _bombTransform;
    Vector3 _bombResetLocalPosition;
    GameObject _bombGameObject;

    bool _raise = true;
    
    /// <summary>
    /// -1 means no tracked sound is playing.
    /// </summary>
    int _soundIndex = -1;

    protected override void Start()
    {
        base.Start();
        if( Fixed )
            _speed.x = 0;
        _speed.y = RaiseMaxSpeedY;
        _firstY = _transform.position.y;

        if( MyBomb )
        {
            BombEnabler.active = false;
            _bombGameObject = MyBomb.gameObject;
            _bombTransform = MyBomb.transform;
            // Recorded once so ResetMe can return the bomb to its carried spot.
            _bombResetLocalPosition = _bombTransform.localPosition;
        }
    }

    protected override void ResetMe()
    {
        base.ResetMe();

        RaiseSpeedX = Mathf.Abs( RaiseSpeedX );
        FallSpeedX = Mathf.Abs( FallSpeedX );

        if( Fixed )
            _speed.x = 0;

        _speed.y = RaiseMaxSpeedY;

        _curVeclocity = 0;
        _raise = true;
        
        SoundManager.Instance.StopSFX( _soundIndex );
        _soundIndex = -1;

        if( MyBomb )
        {
            BombEnabler.active = false;
            // Reattaches the bomb: it is reactivated with its explosion hidden, then parented back
            // under the bird at the recorded local position.
            _bombGameObject.SetActiveRecursively( true );
            MyBomb.BombExplosion.SetActiveRecursively( false );
            _bombTransform.parent = _transform;
            _bombTransform.localPosition = _bombResetLocalPosition;
        }
    }
    
    protected override void Update()
    {
        if( !_dead )
        {
            if( _raise )
            {
                _spr.DoAnim( "raise" );
                if( !Fixed )
                    _speed.x = Mathf.SmoothDamp( _speed.x, RaiseSpeedX, ref _curVeclocity, SmoothTimeX );
                _speed.y += RaiseAccY * Time.deltaTime;

                // RaiseMaxSpeedY is an upper cap here; in the fall phase FallMaxSpeedY is a lower
                // cap instead.
                if( _speed.y > RaiseMaxSpeedY )
                    _speed.y = RaiseMaxSpeedY;

                // With _firstY 10 and TargetY 2, the bird turns to fall above 12 and turns to rise
                // again below 8.
                if( _transform.position.y > _firstY + TargetY )
                {
                    SoundManager.Instance.StopSFX( _soundIndex );
                    _soundIndex = -1;

                    // About a 30% chance of an extra call with a random pitch at each turn.
                    if( Random.value > 0.7f )
                        SoundManager.Instance.SetSFXPitch( SoundManager.Instance.PlaySFX( 37, 1, _transform.position.x ), Random.Range( .8f, 1.2f ) );

                    _raise = false;
                }
            }
            else
            {
                _spr.DoAnim( "fall" );
                if( !Fixed )
                    _speed.x = Mathf.SmoothDamp( _speed.x, FallSpeedX, ref _curVeclocity, SmoothTimeX );
                _speed.y += FallAccY * Time.deltaTime;
                
                if( _speed.y < FallMaxSpeedY )
                    _speed.y = FallMaxSpeedY;
                
                if( _transform.position.y < _firstY - TargetY )
                {
                    // The raise sound starts at the bottom turn and is kept in _soundIndex so that
                    // the top turn can stop it.
                    _soundIndex = SoundManager.Instance.PlaySFX( 24, 1, _transform );

                    if( Random.value > 0.7f )
                        SoundManager.Instance.SetSFXPitch( SoundManager.Instance.PlaySFX( 37, 1, _transform.position.x ), Random.Range( .8f, 1.2f ) );

                    _raise = true;
                }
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
                }
            }
            else
            {
                if( c.CompareTag( GameSceneManager.Instance.ViewAreaTag ) )
                {
                    // The raise sound starts here only if the bird wakes in its raise phase;
                    // otherwise the next bottom turn starts it.
                    if( _raise )
                        _soundIndex = SoundManager.Instance.PlaySFX( 24, 1, _transform );

                    setActiveAll( true );

                    if( _mainCharacterTransform.position.x > _transform.position.x )
                    {
                        setDir( true );
                        RaiseSpeedX = Mathf.Abs( RaiseSpeedX );
                        FallSpeedX = Mathf.Abs( FallSpeedX );
                        if( MyBomb )
                            MyBomb.SpriteTransform.rotation = Quaternion.Euler( 0, 0, MyBomb.RightRotationZ );
                    }
                    else
                    {
                        setDir( false );
                        // Facing left makes both X speeds negative, however often a parked bird is
                        // activated; facing right and ResetMe make them positive again.
                        RaiseSpeedX = -Mathf.Abs( RaiseSpeedX );
                        FallSpeedX = -Mathf.Abs( FallSpeedX );
                    }

                    if( MyBomb )
                    {
                        BombEnabler.active = true;
                        // The bomb takes the already signed raise speed, so it heads the same way
                        // as the bird.
                        MyBomb.FirstSpeedX = RaiseSpeedX;
                    }
                }
            }
        }
    }

    protected override void OnTriggerExit( Collider c )
    {
        if( c.CompareTag( GameSceneManager.Instance.FarAreaTag ) )
        {
            SoundManager.Instance.StopSFX( _soundIndex );
            _soundIndex = -1;

            if( MyBomb )
                BombEnabler.active = false;

            if( Fixed )
            {
                if( _dead )
                    _gameObject.SetActiveRecursively( false );
                else
                    setActiveAll( false );
            }
            else
            {
                if( _dead )
                    _gameObject.SetActiveRecursively( false );
                else
                {
                    if( enabled )
                        _gameObject.SetActiveRecursively( false );
                }
            }
        }
    }

    public override void Die( bool jumpDie, Vector3 otherPos )
    {
        SoundManager.Instance.StopSFX( _soundIndex );
        _soundIndex = -1;

        // Tested before base.Die runs: the bomb is turned on only for an enabled bird whose bomb
        // is neither on nor exploded.
        if( enabled && MyBomb && !MyBomb.enabled && !MyBomb.IsExploded )
            MyBomb.TurnOn();

        base.Die( jumpDie, otherPos );
    }

    public override bool OnUpHit( Vector3 characterPos )
    {
        Die( true, characterPos );
        return false;
    }
}
