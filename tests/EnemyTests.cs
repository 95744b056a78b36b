/*
 * Tests for enemy behaviour, run by stepping the engine frame by frame and asserting positions,
 * facing, behaviour state, projectiles and hit points. Each test works on a fresh level built in
 * the constructor. TowerPrefab assembles a turret tower from scratch and HatchAt wraps it in a
 * hatch, so the turret and hatch tests run without scene assets. Timed waits use Engine.Run for a
 * fixed span or Engine.RunUntil with a deadline, and the deadline is part of what each assertion
 * checks.
 */
using UnityEngine;
using Xunit;

public class EnemyTests : World
{
    /// <summary>
    /// Rebuilt for every test because the base constructor resets the engine first.
    /// </summary>
    readonly Level level;

    public EnemyTests() => level = Level.Build();

    /// <summary>
    /// Builds the tower every hatch and turret test uses: 40 HP, a progress bar, and a child turret
    /// armed and given LookOnPlayer with stepLength 6. Returns the component, so callers that need
    /// a placed copy must instantiate it.
    /// </summary>
    static TurretTower TowerPrefab()
    {
        var go = Level.Prefab("Tower");
        go.tag = "enemy";
        var tower = go.AddComponent<TurretTower>();
        tower.HP = tower.MaxHP = 40;
        tower.HP_Progressbar = Level.Bar(go);
        var turret = Level.Make("Turret", 0, 0, go.transform);
        Level.Arm(turret, Level.Properties(0, Level.Bullet(10, 10), 1));
        turret.AddComponent<LookOnPlayer>().stepLength = 6;
        return tower;
    }

    /// <summary>
    /// The hatch gets an Animator because the hatch test reads its "open" flag. Its prefabOfTurret
    /// is a freshly built tower.
    /// </summary>
    Hatch HatchAt(float x, float y)
    {
        var go = Level.Make("Hatch", x, y);
        Level.Box(go, 1, true);
        go.AddComponent<Animator>();
        var hatch = go.AddComponent<Hatch>();
        hatch.prefabOfTurret = TowerPrefab();
        return hatch;
    }

    /// <summary>
    /// Shorthand for a component's world position, used in the position-based assertions.
    /// </summary>
    static Vector3 At(Component c) => c.transform.position;

    [Fact]
    public void EnemiesPatrolBetweenTheirPointsAndWaitAtEachEnd()
    {
        var across = level.AddEnemy(4, 6, 5);
        // Reversing the first enemy's points makes it head toward its lower-x end first, which the
        // first RunUntil expects.
        across.GetComponent<AiForTanks>().points.Reverse();
        var upDown = level.AddEnemy(10, 10, 6);
        var ai = upDown.GetComponent<AiForTanks>();
        ai.patrolTipe = AiForTanks.tipe_of_patrol.vertical;
        // The vertical patroller's points are placed at y 4 and y 6, so its trips cross those
        // lines in the same rhythm as the horizontal one.
        ai.points[0].transform.position = new Vector3(10, 4, 0);
        ai.points[1].transform.position = new Vector3(10, 6, 0);
        // One frame lets the new enemies start before timing begins.
        Engine.Step();

        Assert.True(Engine.RunUntil(() => At(across).x < 4 && At(upDown).y < 4, 2));
        // Both positions are captured at the end of a leg. After 0.8 s they must be unchanged,
        // which proves the pause at each end.
        var stopped = (At(across), At(upDown));
        Engine.Run(0.8f);
        Assert.Equal(stopped, (At(across), At(upDown)));
        Assert.True(Engine.RunUntil(() => At(across).x > 6 && At(upDown).y > 6, 3));
        stopped = (At(across), At(upDown));
        Engine.Run(0.8f);
        Assert.Equal(stopped, (At(across), At(upDown)));
        Assert.True(Engine.RunUntil(() => At(across).x < 5 && At(upDown).y < 5, 2));
    }

    [Fact]
    public void AnEnemyThatMeetsThePlayerAheadFightsAndDrivesTowardHim()
    {
        var enemy = level.AddEnemy(-3, 4, 0);
        var ai = enemy.GetComponent<AiForTanks>();
        // The enemy is given no command. It must switch to fight on its own within 3 s once the
        // player is in view.
        Assert.True(Engine.RunUntil(() => ai.behaviorNow == AiForTanks.behavior.fight, 3));
        Assert.Same(level.player, enemy.GetComponentInChildren<LookOnPlayer>().target);
        Engine.Run(1.1f);
        // After 1.1 s of fighting, the tank must face straight down (up.y is -1) and then drive
        // down to y below 0.5.
        Assert.Equal(-1, enemy.transform.up.y, 3);
        Assert.True(Engine.RunUntil(() => At(enemy).y < 0.5f, 2));
    }

    [Fact]
    public void FightDrivesAlongTheLargerDistanceToThePlayer()
    {
        var enemy = level.AddEnemy(4, 4, 4);
        var ai = enemy.GetComponent<AiForTanks>();
        Engine.Step();
        // Joining the battle with the player first lets Fight be called directly in the loop.
        ai.JoinTheButtle(level.player);
        // Each case puts the player at an offset and expects the tank to face along the larger
        // component. For (3, 1), |3| > |1| gives up = (1, 0). For (-1, -3), |-3| wins and gives
        // (0, -1).
        foreach (var (x, y, upX, upY) in new[] { (3, 1, 1, 0), (-3, 1, -1, 0), (1, 3, 0, 1), (-1, -3, 0, -1) })
        {
            level.player.transform.position = At(enemy) + new Vector3(x, y, 0);
            ai.Fight();
            Engine.Step();
            // Facing is rounded to whole axes, so small rotation error still matches.
            Assert.Equal((upX, upY), ((int)System.Math.Round(enemy.transform.up.x), (int)System.Math.Round(enemy.transform.up.y)));
        }
    }

    [Fact]
    public void AnEnemyTurretAimsAtItsTargetAndFiresWhenItsRayHitsThePlayer()
    {
        // A placed copy of the tower at (3, 4); its turret is pointed at the player by hand.
        var tower = Object.Instantiate(TowerPrefab(), new Vector3(3, 4, 0), Quaternion.identity);
        var turret = tower.GetComponentInChildren<LookOnPlayer>();
        turret.target = level.player;
        Engine.Run(0.9f);
        // After 0.9 s the turret has turned fully. For a target at the origin, the direction from
        // (3, 4) is (-3, -4)/5, whose x is -0.6.
        Assert.Equal(-0.6f, turret.transform.up.x, 3);
        Assert.Null(Object.FindObjectOfType<Projectile>());
        // No projectile exists at 0.9 s, but one must appear within the next 0.2 s.
        Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<Projectile>() != null, 0.2f));
        // The player's own count stays at 15, since a turret's shots draw nothing from it.
        Assert.Equal(15, level.player.ammoCount[0]);
        Engine.Run(1.5f);
        Assert.Equal(80, level.tank.HP);
        // After the player moves to (3, -5), two more seconds leave the tank's HP at 80.
        level.player.transform.position = new Vector3(3, -5, 0);
        Engine.Run(2);
        Assert.Equal(80, level.tank.HP);
    }

    [Fact]
    public void HatchesOpenOnTouchOrAButtonAndBuildATurretAtTheEndOfTheirClip()
    {
        var near = HatchAt(2, 0);
        var far = HatchAt(0, 8);
        level.AddButton(-3, 0);
        // Driving right for 0.5 s brings the tank onto the near hatch at (2, 0), which opens it.
        // The far hatch at (0, 8) stays shut.
        Hold("d", 0.5f);
        Assert.True(near.GetComponent<Animator>().GetBool("open"));
        Assert.False(far.isOpen);
        // Driving left for 1.5 s reaches the button at (-3, 0), and only then does the far hatch
        // report open.
        Hold("a", 1.5f);
        Assert.True(far.GetComponent<Animator>().GetBool("open"));

        near.BuildTower();
        Engine.Step();
        // The hatch object is destroyed one frame after BuildTower, and a tower stands at the
        // hatch's former position, already targeting the player.
        Assert.False(near);
        var tower = Object.FindObjectOfType<TurretTower>();
        Assert.Equal(new Vector3(2, 0, 0), At(tower));
        Assert.Same(level.player, tower.GetComponentInChildren<LookOnPlayer>().target);
    }
}
