using UnityEngine;

/// <summary>
/// How a bomb explodes when Bomb.Explode is called.
/// </summary>
public enum BombExplodeType {
    NORMAL
}

/// <summary>
/// A bird's bomb. Carried (disabled) until TurnOn drops it, from the bird's death or from the
/// bird's BombEnabler (an Enabler targeting this) when the hero passes under; then it falls under G
/// and explodes on a platform or the hero. A bullet explodes it at any time. The explosion
/// (BombExplosion, an obstacle) shows for a moment, then the bomb is put away; Bird.ResetMe brings
/// it back.
/// </summary>
public class Bomb : PauseableObject, IEnableObject
{
    public Transform SpriteTransform;
    public float RightRotationZ;
    public GameObject BombExplosion;
    [HideInInspector]
    public float FirstSpeedX;

    const int ExplosionSoundId = 21;
    const float ExplosionDuration = .5f;

    Transform _transform;
    GameObject _gameObject;
    Quaternion _spriteRotation;
    Vector3 _speed;
    bool _falling;
    bool _exploded;

    public bool IsExploded { get { return _exploded; } }

    void Awake()
    {
        _transform = transform;
        _gameObject = gameObject;
        _spriteRotation = SpriteTransform.localRotation;
    }

    protected override void Start()
    {
        base.Start();
        enabled = false;
    }

    public override void onGameState( GameState state )
    {
        base.onGameState( state );
        if( state == GameState.LevelStarted )
        {
            _falling = _exploded = enabled = false;
            SpriteTransform.localRotation = _spriteRotation;
        }
    }

    public override void OnPauseResume( bool e )
    {
        // A reset since the pause has taken the bomb back to its bird.
        base.OnPauseResume( e && _falling );
    }

    public void TurnOn()
    {
        // Leaves the bird with the bird's rising X speed.
        _transform.parent = _transform.parent.parent;
        _speed = new Vector3( FirstSpeedX, 0, 0 );
        _falling = enabled = true;
    }

    void IEnableObject.SetEnable( bool isEnable )
    {
        if( isEnable && !_falling && !_exploded )
            TurnOn();
    }

    void Update()
    {
        _speed.y -= GameSceneManager.Instance.G * Time.deltaTime;
        _transform.Translate( _speed * Time.deltaTime, Space.World );
    }

    // Stay too: a bomb dropped onto the hero already touches him.
    void OnTriggerEnter( Collider c ) { onTouch( c ); }
    void OnTriggerStay( Collider c ) { onTouch( c ); }

    void onTouch( Collider c )
    {
        if( _falling && ( c.CompareTag( GameSceneManager.Instance.PlatformTag ) || c.CompareTag( GameSceneManager.Instance.MainCharacterTag ) ) )
            Explode( BombExplodeType.NORMAL );
    }

    public void Explode( BombExplodeType type )
    {
        if( _exploded )
            return;
        _exploded = true;
        _falling = enabled = false;
        SpriteTransform.gameObject.active = false;
        BombExplosion.SetActiveRecursively( true );
        SoundManager.Instance.SetSFXPitch( SoundManager.Instance.PlaySFX( ExplosionSoundId, 1, _transform.position.x ), Random.Range( .8f, 1.2f ) );
        WaitManager.Instance.Wait( ExplosionDuration, putAway );
    }

    void putAway( int count )
    {
        if( _exploded )
            _gameObject.SetActiveRecursively( false );
    }
}
