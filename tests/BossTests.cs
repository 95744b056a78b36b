using UnityEngine;
using Xunit;

public class BossTests : World
{
    Level level;

    public BossTests() => level = Level.Build();

    // The second boss facing up: its body, AI, HP bar, shadow prefab and a central gun with three fire points.
    static BossTank2 SecondBoss(Level level, float x, float y)
    {
        var go = Level.Make("Boss", x, y);
        go.tag = "enemy";
        var boss = go.AddComponent<BossTank2>();
        boss.HP = boss.MaxHP = 200;
        boss.Impact = level.explosion;
        boss.HP_Progressbar = Level.Bar(go);
        boss.going_time = 1;
        boss.shadow = Level.Prefab("Shadow");
        boss.shadow.AddComponent<Boss2_Shadow>();
        go.AddComponent<Animator>();
        go.AddComponent<Rigidbody2D>();
        Level.Box(go, 2, false);
        var ai = go.AddComponent<AIForBoss2>();
        ai.player = level.player;
        ai.Can_run_after = ai.Can_jump_after = float.PositiveInfinity;
        var tower = Level.Make("Tower", 0, 0, go.transform);
        ai.gun = tower.AddComponent<GunBoss2>();
        ai.gun.projectile = Level.Bullet(10, 0);
        ai.gun.reloadTime = 0.5f;
        for (int i = 0; i < 3; i++) ai.gun.firePoints[i] = Level.Make("Fire point", i - 1, 1.2f, tower.transform);
        return boss;
    }

    [Fact]
    public void WhenTheFirstBossIsDestroyedTheMusicStopsAndTheFinishOpens()
    {
        var enemy = level.AddEnemy(4, 6, 5);
        enemy.gameObject.AddComponent<Boss>().lc = level.controller;
        var finish = level.AddFinish(3, 0);
        level.controller.Scene_Has_the_Boss = true;
        level.controller.camera_Audio_Source.Play();
        Engine.Step();
        enemy.TakeDamage(30, enemy.gameObject);
        Engine.Step();
        Assert.False(level.controller.Scene_Has_the_Boss);
        Assert.False(level.controller.camera_Audio_Source.isPlaying);
        Hold("d", 1);
        Assert.True(finish.GetComponent<Animator>().GetBool("finish"));
    }

    [Fact]
    public void AfterItsButtonTheBattleSpotStartsTheSecondBossFight()
    {
        var boss = SecondBoss(level, 0, 10);
        boss.first_target = new Vector3(0, 6, 0);
        var button = level.AddButton(-3, 0);
        var spot = Level.Make("Battle spot", 3, 0);
        Level.Box(spot, 1, true);
        var join = spot.AddComponent<JoinTheButtleSpot>();
        join.boss = boss.GetComponent<AIForBoss2>();
        join.button = button;
        join.levelController = level.controller;
        Hold("d", 1.2f);
        Assert.True(spot);
        Assert.False(level.controller.Scene_Has_the_Boss);
        Assert.False(boss.HP_Progressbar.gameObject.activeSelf);

        Input.SetKey("a", true);
        Assert.True(Engine.RunUntil(() => button.wasTap, 3));
        Input.SetKey("a", false);
        Input.SetKey("d", true);
        Assert.True(Engine.RunUntil(() => !spot, 3));
        Assert.True(level.controller.Scene_Has_the_Boss);
        Assert.True(boss.GetComponent<Animator>().GetBool("Jump"));
        Assert.True(boss.HP_Progressbar.gameObject.activeSelf);
    }

    [Fact]
    public void TheBossJumpsLandsOnThePlayerOnceAndBreaksTheBridge()
    {
        level.tank.HP = level.tank.MaxHP = 300;
        var bridgeObject = Level.Make("Bridge", 20, 0);
        var map = bridgeObject.AddComponent<SpriteRenderer>();
        var bridge = bridgeObject.AddComponent<BrokeBrige>();
        bridge.new_Map = new Sprite();
        var part = Level.Make("Bridge part", 20, 1);
        bridge.parts_of_brige.Add(part);
        bridge.brokenBrige = Level.Make("Broken bridge", 20, 0);
        bridge.brokenBrige.SetActive(false);
        level.controller.brigeLink = bridge;
        var boss = SecondBoss(level, 0, 10);
        boss.first_target = new Vector3(1, 0, 0);
        var ai = boss.GetComponent<AIForBoss2>();
        var collider = boss.GetComponent<BoxCollider2D>();
        Engine.Step();

        ai.WasFirstAction();
        ai.ToBattle();
        Assert.True(collider.isTrigger);
        Assert.True(boss.GetComponent<Animator>().GetBool("Jump"));
        Assert.False(ai.was_first_Action);
        boss.LittleKinematicPause();
        Assert.Equal(new Vector3(1, 0, -15), boss.transform.position);
        var shadow = Object.FindObjectOfType<Boss2_Shadow>();
        Assert.Equal(new Vector3(1, 0, 0), shadow.transform.position);
        Engine.Step();
        shadow.DropTheBoss();
        Engine.Step();
        Assert.False(shadow);
        Assert.True(boss.GetComponent<Animator>().GetBool("Fell"));
        Assert.Equal(new Vector3(1, 0, 0), boss.transform.position);
        Assert.Equal(300, level.tank.HP);

        boss.GiveDmgAfterJump();
        Engine.Step();
        Assert.True(level.camera.withBoomAnim);
        Assert.False(collider.isTrigger);
        Assert.Same(bridge.new_Map, map.sprite);
        Assert.True(bridge.brokenBrige.activeSelf);
        Engine.Run(0.2f);
        Assert.False(part);
        Assert.Equal(150, level.tank.HP);
        bridge.brokenBrige.SetActive(false);
        boss.JoltTheCam();
        Assert.False(bridge.brokenBrige.activeSelf);

        level.player.transform.position = new Vector3(0, -10, 0);
        Engine.Step();
        level.player.transform.position = new Vector3(0, 0, 0);
        Engine.Step();
        Assert.Equal(140, level.tank.HP);

        // A landing beside the player hurts no one, then or at the next jump.
        level.player.transform.position = new Vector3(0, -10, 0);
        boss.GiveDmgAfterJump();
        Engine.Run(0.1f);
        level.player.transform.position = new Vector3(0, 0, 0);
        boss.Jump(new Vector3(1, 0, 0));
        Engine.Run(0.1f);
        Assert.Equal(140, level.tank.HP);
    }

    [Fact]
    public void TheBossGoesRunsAndTurnsThenEndsItsMove()
    {
        var boss = SecondBoss(level, 0, 10);
        var ai = boss.GetComponent<AIForBoss2>();
        var animator = boss.GetComponent<Animator>();
        Engine.Step();
        boss.NeedGoFlag();
        Engine.Run(0.5f);
        Assert.Equal(11, boss.transform.position.y, 1);
        Assert.True(Engine.RunUntil(() => !ai.now_period_of_atack, 0.6f));
        Engine.Step();
        float y = boss.transform.position.y;
        Engine.Run(0.2f);
        Assert.Equal(y, boss.transform.position.y);

        boss.ToRun();
        Assert.True(Engine.RunUntil(() => ai.now_period_of_atack, 3.1f));
        Assert.Equal(y + 12, boss.transform.position.y, 0);

        boss.GoLeft();
        Assert.True(animator.GetBool("GoLeft"));
        Assert.True(Engine.RunUntil(() => animator.GetBool("GoForward"), 2.1f));
        Assert.Equal(-1, boss.transform.up.x, 3);
        Assert.Equal(0, boss.transform.up.y, 3);
        Assert.True(Engine.RunUntil(() => !ai.now_period_of_atack, 1.1f));

        boss.GoBack();
        Assert.True(Engine.RunUntil(() => ai.now_period_of_atack, 4.1f));
        Assert.Equal(1, boss.transform.up.x, 3);
        Assert.Equal(0, boss.transform.up.y, 3);
    }

    [Fact]
    public void TheBossChoosesItsActionByWhereThePlayerIsAroundIt()
    {
        const float never = float.PositiveInfinity;
        foreach (var (x, y, canRunAfter, canJumpAfter, chosen) in new[]
        {
            (0, 12, never, never, "Jump"),
            (0, 4, never, never, "Tower To Forward"),
            (0, 4, 0, never, "GoRunAnim"),
            (-4, 0, never, never, "Tower To Left"),
            (4, 0, never, never, "Tower To Right"),
            (7, 8, never, never, "GoForward"),
            (-8, 7, never, never, "GoLeft"),
            (8, -7, never, never, "GoRight"),
            (3, 3, never, 0, "Jump"),
            (0, -4, never, never, null),
        })
        {
            Engine.Reset();
            level = Level.Build();
            var boss = SecondBoss(level, 20, 20);
            var ai = boss.GetComponent<AIForBoss2>();
            ai.Can_run_after = canRunAfter;
            ai.Can_jump_after = canJumpAfter;
            level.player.transform.position = new Vector3(20 + x, 20 + y, 0);
            Engine.Step();
            ai.WasFirstAction();
            Engine.Run(0.1f);
            if (chosen != null) Assert.True(boss.GetComponent<Animator>().GetBool(chosen), chosen);
            else Assert.True(Engine.RunUntil(() => boss.transform.up.y < -0.999f, 5));
        }
    }

    [Fact]
    public void TheBossGunFiresThreeFansAndTheTowerGunShootsThePlayerItSees()
    {
        var boss = SecondBoss(level, -3, -3);
        var ai = boss.GetComponent<AIForBoss2>();
        var animator = boss.GetComponent<Animator>();
        var towerGun = Level.Make("Tower gun", 0, 0, boss.transform);
        var tewers = towerGun.AddComponent<BossTewersGuns>();
        tewers.target = level.player;
        tewers.stepLength = 8;
        tewers.sight = Level.Make("Sight", 0, 0, boss.transform).AddComponent<Sight>();
        tewers.spriteRenderer = towerGun.AddComponent<SpriteRenderer>();
        tewers.firePoint = Level.Make("Fire point", 0, 1.2f, towerGun.transform).transform;
        tewers.gunProperties = Level.Properties(0, Level.Bullet(10, 10), 0.5f);
        Engine.Step();

        ai.gun.TowerToRight();
        boss.TowerFromRight();
        Assert.True(animator.GetBool("Tower To Right") && animator.GetBool("Tower From Right"));
        boss.BossGunFire();
        Assert.Equal(9, Object.FindObjectsOfType<Projectile>().Length);
        Engine.Run(0.55f);
        Assert.Equal(18, Object.FindObjectsOfType<Projectile>().Length);
        Engine.Run(0.5f);
        Assert.Equal(27, Object.FindObjectsOfType<Projectile>().Length);
        Engine.Run(0.5f);
        Assert.Equal(27, Object.FindObjectsOfType<Projectile>().Length);
        boss.BossGunFire();
        Assert.Equal(36, Object.FindObjectsOfType<Projectile>().Length);
        Assert.Equal(100, level.tank.HP);
        Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<Projectile>() == null, 3.2f));

        ai.ready_to_Actions = false;
        ai.WasFirstAction();
        Engine.Run(1.2f);
        Assert.Equal(0.707f, tewers.transform.up.x, 3);
        Assert.True(level.tank.HP < 100);
        level.player.transform.position = new Vector3(-6, 0, 0);
        Engine.Run(0.5f);
        int hp = level.tank.HP;
        Engine.Run(1);
        Assert.Equal(hp, level.tank.HP);
    }

    [Fact]
    public void TheSecondBossTakesHitsOnItsBarAndWhenDestroyedTheLevelHasNoBoss()
    {
        var boss = SecondBoss(level, 0, 10);
        level.controller.Scene_Has_the_Boss = true;
        Engine.Step();
        boss.TakeDamage(10, boss.gameObject);
        Assert.Equal(190, boss.HP);
        Assert.True(boss.HP_Progressbar.enabled);
        Assert.Equal(0.95f, boss.HP_Progressbar.fillAmount, 3);
        Assert.Equal(new Color(0.95f, 1 - 0.95f, 0), boss.HP_Progressbar.color);
        boss.TakeDamage(190, boss.gameObject);
        Engine.Step();
        Assert.False(boss);
        Assert.False(level.controller.Scene_Has_the_Boss);
        Assert.Equal(1, level.controller.kills);
    }
}
