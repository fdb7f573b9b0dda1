using UnityEngine;

/// <summary>
/// Base of the enemies: sleeps (disabled, sprite stopped) until a subclass wakes it from its
/// triggers, moves by _speed, falls upside down when dead and comes back at LevelStarted. The art
/// faces left; a negative sprite width faces right.
/// </summary>
public class Enemy : PauseableObject
{
    public float Speed;

    protected Vector3 _speed;
    protected Transform _transform;
    protected GameObject _gameObject;
    protected PackedSprite _spr;
    protected bool _dead;
    protected bool _right;
    protected bool _activatedOnce;
    protected Transform _mainCharacterTransform;

    const int DieSoundId = 20;
    // The death jump rises for this long before falling under G.
    const float DieJumpTime = .3f;

    Vector3 _startPosition;
    bool _awake;

    public Vector3 EnemySpeed { get { return _speed; } }
    public bool IsDead { get { return _dead; } }

    protected override void Start()
    {
        base.Start();
        _transform = transform;
        _gameObject = gameObject;
        _spr = GetComponent( typeof( PackedSprite ) ) as PackedSprite;
        _mainCharacterTransform = MainCharacter.Instance.transform;
        _startPosition = _transform.localPosition;
        _speed.x = -Speed;
        setActiveAll( false );
    }

    public override void onGameState( GameState state )
    {
        base.onGameState( state );
        if( state == GameState.LevelStarted && ( _activatedOnce || _dead ) )
            ResetMe();
    }

    /// <summary>
    /// Wakes or puts to sleep: Update and the sprite's animation.
    /// </summary>
    protected void setActiveAll( bool active )
    {
        if( active )
            _activatedOnce = true;
        _awake = enabled = _spr.enabled = active;
    }

    public override void OnPauseResume( bool e )
    {
        // A reset since the pause may have put the enemy to sleep; only an awake one resumes.
        base.OnPauseResume( e && _awake );
        _spr.enabled = e && _awake;
    }

    protected virtual void Update()
    {
        if( _dead )
            _speed.y -= GameSceneManager.Instance.G * Time.deltaTime;
        _transform.Translate( _speed * Time.deltaTime );
    }

    protected virtual void OnTriggerEnter( Collider c ) {}
    protected virtual void OnTriggerExit( Collider c ) {}

    /// <summary>
    /// Back at the start place, alive, facing left and asleep; toggling the object makes the
    /// areas it is in enter again.
    /// </summary>
    protected virtual void ResetMe()
    {
        _dead = _right = _activatedOnce = false;
        _transform.localPosition = _startPosition;
        _speed = new Vector3( -Speed, 0, 0 );
        _spr.SetSize( Mathf.Abs( _spr.width ), Mathf.Abs( _spr.height ) );
        _spr.PlayAnim( _spr.defaultAnim );
        _gameObject.SetActiveRecursively( false );
        _gameObject.SetActiveRecursively( true );
        setActiveAll( false );
    }

    /// <summary>
    /// Returns true when the stomp hurts the hero instead; the killing subclasses die and return
    /// false.
    /// </summary>
    public virtual bool OnUpHit( Vector3 characterPos ) { return true; }

    /// <summary>
    /// Stomped, the enemy drops straight down; otherwise it jumps away from the hit first. Either
    /// way it falls upside down until the far area puts it away. A sleeping one is put away at once.
    /// </summary>
    public virtual void Die( bool jumpDie, Vector3 otherPos )
    {
        if( _dead )
            return;
        _dead = true;
        if( !enabled )
        {
            _gameObject.SetActiveRecursively( false );
            return;
        }
        SoundManager.Instance.SetSFXPitch( SoundManager.Instance.PlaySFX( DieSoundId, 1, _transform.position.x ), Random.Range( .8f, 1.2f ) );
        float jump = jumpDie ? 0 : GameSceneManager.Instance.G * DieJumpTime;
        _speed = new Vector3( otherPos.x > _transform.position.x ? -jump / 2 : jump / 2, jump, 0 );
        _spr.SetSize( _spr.width, -Mathf.Abs( _spr.height ) );
        // Death ends what the animation drives, such as the dragon's attack.
        _spr.PauseAnim();
    }

    /// <summary>
    /// Faces right or left: mirrors the sprite and turns the horizontal speed.
    /// </summary>
    protected virtual void setDir( bool right )
    {
        _right = right;
        _speed.x = right ? Mathf.Abs( _speed.x ) : -Mathf.Abs( _speed.x );
        _spr.SetSize( right ? -Mathf.Abs( _spr.width ) : Mathf.Abs( _spr.width ), _spr.height );
    }
}
