/*
 * Projectile that flies horizontally, falls under the scene's gravity and bounces on platform
 * tops. Ready places it and picks its direction, and Update integrates velocity and looks for a
 * landing surface just ahead. It sets the inherited Free flag on hitting an obstacle, enemy or
 * block, on leaving the view area, or at level start.
 */
using UnityEngine;

public class WallnutBullet : Fish
{
    public float Speed;
    public float BounceRatio;
    public float MaxFallSpeed;

    private Vector3 _speed;
    private Transform _transform;
    private Collider _collider;

    private Vector3 _leftBoxColliderCenter;
    private Vector3 _rightBoxColliderCenter;
    private float _groundDetectRayDistance;
    private float _groundDetectRayDistanceHalf;
    private float _g;
    private BoxCollider _bCollider;

    protected override void Awake()
    {
        base.Awake();
        _transform = transform;
        _collider = collider;
        // Ray length is twice the collider height, and half of it serves as the offset from the
        // position to the bottom in platform checks.
        _groundDetectRayDistance = collider.bounds.size.y * 2f;
        _groundDetectRayDistanceHalf = _groundDetectRayDistance / 2f;
        _bCollider = GetComponent<BoxCollider>();
        _leftBoxColliderCenter = _rightBoxColliderCenter = _bCollider.center;
        // Mirrored copy of the collider centre; Ready picks the copy matching the travel
        // direction.
        _rightBoxColliderCenter.x = -_rightBoxColliderCenter.x;
    }

    protected override void Start()
    {
        base.Start();
        _g = GameSceneManager.Instance.G;
        // MaxFallSpeed is a negative cap, also enforced in Update, so this gives the time to fall
        // one ray length at full speed; a longer frame could step over a platform.
        if (-_groundDetectRayDistance / MaxFallSpeed < Time.maximumDeltaTime)
        {
            Debug.LogWarning("small collider/high speed ... !", this);
        }
        GetComponent<MeshFilter>().sharedMesh = 
            ShareScene.Instance.FishMeshesArr[(int)ShareSceneMeshType.BULLET_1].sharedMesh;
    }

    public override void onGameState(GameState state)
    {
        base.onGameState(state);
        if (state == GameState.LevelStarted && !Free)
        {
            resetMe();
        }
    }

    private void resetMe()
    {
        Free = true;
    }

    void Update()
    {
        _speed.y -= _g * Time.deltaTime;
        _speed.y = Mathf.Max(_speed.y, MaxFallSpeed);
        if (_speed.y < 0f)
        {
            Vector3 originPoint = _transform.position + _speed * Time.deltaTime;
            originPoint.y += _groundDetectRayDistanceHalf;
            // The ray starts half a length above the next position and reaches half a length below
            // it.
            RaycastHit[] hits = Physics.RaycastAll(originPoint, CoreManager.Vector3Down, _groundDetectRayDistance, 
                                                    (int)GameSceneManager.Instance.PlatformLayer);
            for (int i = 0; i < hits.Length; ++i)
            {
                Collider c = hits[i].collider;
                if (c.CompareTag(GameSceneManager.Instance.PlatformTag))
                {
                    // Bounces only while the position minus half the ray length is above the
                    // platform top, so platforms already passed are skipped.
                    if (_transform.position.y - _groundDetectRayDistanceHalf > c.bounds.max.y)
                    {
                        // Second argument is the fall speed as a fraction of the cap, so -5
                        // against -10 gives 0.5.
                        SoundManager.Instance.SetSFXPitch(SoundManager.Instance.PlaySFX(
                            (int)ShareSoundClip.WALLNUT_BULLET_BOUNCE, _speed.y / MaxFallSpeed, _transform.position.x), Random.Range(0.8f, 1.2f));
                        // Lifts the bullet so its position sits half a ray length above the
                        // platform top.
                        _transform.Translate(0f, c.bounds.max.y + _groundDetectRayDistanceHalf - _transform.position.y, 0f);
                        // Only a negative BounceRatio turns the fall upward: -0.5 makes -10 into
                        // 5.
                        _speed.y = _speed.y * BounceRatio;
                        // Stops the loop after the first qualifying platform.
                        i = hits.Length;
                    }
                }
            }
        }
        _transform.Translate(_speed * Time.deltaTime);
    }

    private void OnTriggerEnter(Collider c)
    {
        if (c.CompareTag(GameSceneManager.Instance.ObstacleTag) || c.CompareTag(GameSceneManager.Instance.EnemyTag))
        {
            IHitObject hitObject = c.GetComponent(typeof(IHitObject)) as IHitObject;
            if (hitObject.IsActive)
            {
                // The particle plays only when the target reports the hit; the bullet is freed
                // either way, while inactive targets are passed through.
                if (hitObject.OnBulletHit(_transform.position))
                {
                    GameSceneManager.Instance.PlayHitParticle(_transform.position, PlayType.NORMAL);
                }
                Free = true;
            }
        }
        else if (c.CompareTag(GameSceneManager.Instance.BombTag))
        {
            // Bombs explode, but the bullet is not freed and keeps flying.
            Bomb bomb = c.GetComponent<Bomb>();
            bomb.Explode(BombExplodeType.NORMAL);
        }else if (c.CompareTag(GameSceneManager.Instance.BlockTag))
        {
            Free = true;
            GameSceneManager.Instance.PlayHitParticle(_transform.position, PlayType.NORMAL);
        }
    }

    private void OnTriggerExit(Collider c)
    {
        if (c.CompareTag(GameSceneManager.Instance.ViewAreaTag))
        {
            Free = true;
        }
    }

    public override Collider Ready(params System.Object[] arg)
    {
        // arg[0] is the spawn position and a true arg[1] sends it toward +x, with vertical speed
        // reset to zero.
        _transform.position = (Vector3)arg[0];
        _speed.x = (bool)arg[1] ? Speed : -Speed;
        _speed.y = 0f;
        _bCollider.center = _speed.x > 0f ? _leftBoxColliderCenter : _rightBoxColliderCenter;
        return _collider;
    }
}
