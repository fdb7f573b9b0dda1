using UnityEngine;

/// <summary>
/// Enemy that walks on a platform and turns back at its end.
/// </summary>
public class MovingGroundEnemy : Enemy
{
    Collider _collider;

    protected override void Start()
    {
        base.Start();
        _collider = collider;
    }

    protected override void Update()
    {
        if( !_dead && _speed.x != 0 )
        {
            // Looks down under the front edge one step ahead: no platform there means the end.
            Bounds b = _collider.bounds;
            Vector3 front = b.center;
            front.x += ( _right ? b.extents.x : -b.extents.x ) + _speed.x * Time.deltaTime;
            if( !Physics.Raycast( front, CoreManager.Vector3Down, b.size.y, GameSceneManager.Instance.PlatformLayer ) )
                setDir( !_right );
        }

        base.Update();
    }
}
