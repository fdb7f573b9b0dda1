using UnityEngine;

/// <summary>
/// A dragon's fire ball from the cave or ice pool: an obstacle (ObstacleHitObject of type
/// DragonFireBall on the same object) flying straight on at Speed. It frees itself when it leaves
/// the view area or hits the hero or a block, and at LevelStarted.
/// </summary>
public class DragonFireBall : Fish
{
    public float Speed;

    Vector3 _speed;
    Transform _transform;
    Collider _collider;
    PackedSprite _spr;
    bool _hit;

    protected override void Awake()
    {
        base.Awake();
        _transform = transform;
        _collider = collider;
        _spr = GetComponent( typeof( PackedSprite ) ) as PackedSprite;
    }

    public override void onGameState( GameState state )
    {
        base.onGameState( state );
        if( state == GameState.LevelStarted && !Free )
            Free = true;
    }

    void Update()
    {
        // Freed after the physics step, so the hero has had the contact too.
        if( _hit )
            Free = true;
        else
            _transform.Translate( _speed * Time.deltaTime );
    }

    void OnTriggerEnter( Collider c )
    {
        if( c.CompareTag( GameSceneManager.Instance.MainCharacterTag ) || c.CompareTag( GameSceneManager.Instance.BlockTag ) )
            _hit = true;
    }

    void OnTriggerExit( Collider c )
    {
        if( c.CompareTag( GameSceneManager.Instance.ViewAreaTag ) )
            Free = true;
    }

    /// <summary>
    /// arg[0] is the Vector3 start position, arg[1] a bool for flying right.
    /// </summary>
    public override Collider Ready( params object[] arg )
    {
        bool right = (bool)arg[1];
        _transform.position = (Vector3)arg[0];
        _speed.x = right ? Speed : -Speed;
        _hit = false;
        if( _spr )
            _spr.SetSize( right ? -Mathf.Abs( _spr.width ) : Mathf.Abs( _spr.width ), _spr.height );
        return _collider;
    }
}
