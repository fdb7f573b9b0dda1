using UnityEngine;

/// <summary>
/// Level "12" (ice): Level.Build's level with its enemies, each outside the first view. From the
/// start rightwards: a bobbing bat with a long leg (x 800), fire wood (x 1100) that a bat flying in
/// from x 1400 burns on, a sleeping bat (x 1250), past the hole a bird with its bomb and the bomb
/// enabler under it (x 1800), a walking dragon spitting ice fire balls (x 2400), the emperor who
/// hurts on any contact (x 2800), a standing dragon spitting cave fire balls (x 3200) and the flag
/// (x 3900).
/// </summary>
public static class Enemies
{
    public const string Scene = "12";

    public static void Register()
    {
        Host.RegisterScene(Scene, () => Build(12));
    }

    public static void Build(int levelId)
    {
        Transform rt = Level.Build(levelId, BackScnenNames.Ice).transform;

        Bat bat = enemy<Bat>(rt, "Bat", 800, 250, 60, 40, "fly", 4, 12f, true);
        bat.SpeedShortY = 40;
        bat.ShortDuration = 0.4f;
        bat.SpeedLongY = 60;
        // The bat hangs under a holder so its long leg runs from local y 0 up to the end point.
        Transform holder = Make.Obj("BatHolder", rt, 800, 250).transform;
        bat.transform.parent = holder;
        bat.EndTransform = Make.Obj("BatEnd", holder, 0, 120).transform;

        GameObject wood = Make.Obj("FireWood", rt, 1100, 20);
        wood.tag = "Obstacle";
        Make.Box(wood, 40, 40);
        Make.Add<ObstacleHitObject>(wood).MyType = ObstackleType.FireWood;
        Bat flying = enemy<Bat>(rt, "FlyingBat", 1400, 40, 60, 40, "fly", 4, 12f, true);
        flying.Speed = 150;
        flying.SpeedShortY = 30;
        flying.ShortDuration = 0.4f;

        Bat_Sleep sleeper = enemy<Bat_Sleep>(rt, "SleepingBat", 1250, 300, 60, 40, "sleep", 1, 1f, false, "fly", 4, 12f, true);
        sleeper.Speed = 150;
        sleeper.SpeedShortY = 40;
        sleeper.ShortDuration = 0.4f;

        bird(rt, 1800, 300);
        dragon(rt, "WalkingDragon", 2400, 60, BackScnenNames.Ice);
        dragon(rt, "StandingDragon", 3200, 0, BackScnenNames.Cave);

        GameObject emperor = Make.Obj("Emperor", rt, 2800, 40);
        emperor.tag = "Enemy";
        Make.Box(emperor, 60, 80);
        EmperorBoss boss = Make.Add<EmperorBoss>(emperor);
        boss.MaxLife = 2;
        boss.HurtDuration = 1;
        Make.Add<EmperorHitObject>(emperor);
        Level.Flag(rt, 3900);
    }

    static T enemy<T>(Transform rt, string name, float x, float y, float w, float h, params object[] anims) where T : Enemy
    {
        GameObject go = Make.Obj(name, rt, x, y);
        go.tag = "Enemy";
        Make.Box(go, w, h);
        Make.Sprite<PackedSprite>(go, anims).SetSize(w, h);
        T e = Make.Add<T>(go);
        Make.Add<EnemyHitObject>(go);
        return e;
    }

    /// <summary>A fixed bird rising and falling 60 around y; its bomb hangs under it and the
    /// enabler column below drops it when the hero passes under.</summary>
    static void bird(Transform rt, float x, float y)
    {
        Bird b = enemy<Bird>(rt, "Bird", x, y, 70, 50, "raise", 4, 12f, true, "fall", 2, 8f, true);
        b.Fixed = true;
        b.TargetY = 60;
        b.RaiseAccY = 300;
        b.FallAccY = -300;
        b.RaiseMaxSpeedY = 100;
        b.FallMaxSpeedY = -100;
        b.RaiseSpeedX = 80;
        b.FallSpeedX = 120;
        b.SmoothTimeX = 0.3f;

        GameObject bomb = Make.Obj("Bomb", b.transform, 0, -40);
        bomb.tag = "Bomb";
        Make.Box(bomb, 30, 30);
        Bomb bo = Make.Add<Bomb>(bomb);
        GameObject spr = Make.Obj("BombSprite", bomb.transform);
        Make.Sprite<PackedSprite>(spr, "Bomb", 1, 1f, false);
        bo.SpriteTransform = spr.transform;
        bo.RightRotationZ = -30;
        bo.BombExplosion = Make.Obj("BombExplosion", bomb.transform);
        bo.BombExplosion.tag = "Obstacle";
        Make.Box(bo.BombExplosion, 150, 150);
        Make.Add<ObstacleHitObject>(bo.BombExplosion);
        bo.BombExplosion.active = false;
        b.MyBomb = bo;

        b.BombEnabler = Make.Obj("BombEnabler", b.transform, 0, -300);
        Make.Box(b.BombEnabler, 60, 500);
        Enabler en = Make.Add<Enabler>(b.BombEnabler);
        en.EnableTag = Tags.MainCharacter;
        en.IEnableTarget = bomb;
    }

    /// <summary>A dragon on the ground, walking at speed (0 stands), spitting from the back's pool;
    /// its mouth is a sprite of its own.</summary>
    static void dragon(Transform rt, string name, float x, float speed, BackScnenNames back)
    {
        Dragon d = enemy<Dragon>(rt, name, x, 40, 120, 80, "walk", 8, 12f, true, "waitForAttack", 4, 8f, false,
            "openMouth", 2, 8f, false, "closeMouth", 2, 8f, false);
        d.Speed = speed;
        d.FireDelay = 1;
        d.WalkAnimIndex = 0;
        d.WaitForAttackAnimIndex = 1;
        d.OpenMouthAnimIndex = 2;
        d.ClosMouthAnimIndex = 3;
        d.FireBallOffset = new Vector2(70, 10);
        d.Back = back;
        d.MouthSprite = Make.Sprite<PackedSprite>(Make.Obj(name + "Mouth", d.transform, -50, 10),
            "close", 2, 8f, false, "open", 2, 8f, false, "die", 1, 1f, false);
        d.MouthSprite.SetSize(40, 30);
        d.MouthSprite.SetOffset(new Vector3(0, 10, 0));
    }
}
