using UnityEngine;
using Xunit;

public class DamageTests : World
{
    readonly Level level;

    public DamageTests() => level = Level.Build();

    // An impact prefab without a collider: it deals no damage.
    static ImpactWOdmg Impact() => Level.Prefab("Impact").AddComponent<ImpactWOdmg>();

    static T Target<T>() where T : Destructible
    {
        var go = Level.Make(typeof(T).Name, 0, 5);
        go.tag = "enemy";
        var target = go.AddComponent<T>();
        target.HP = target.MaxHP = 40;
        target.Impact = Impact().gameObject;
        typeof(T).GetField("HP_Progressbar").SetValue(target, Level.Bar(go));
        return target;
    }

    static Shield ShieldOn(Component owner)
    {
        var go = Level.Make("Shield", 0, 0, owner.transform);
        go.AddComponent<Animator>();
        return go.AddComponent<Shield>();
    }

    [Fact]
    public void AProjectileHitsWhatItTouchesButNotItsShooterOrOtherProjectiles()
    {
        var prefab = Level.Bullet(10, 0);
        prefab.Impact = Impact();
        Projectile Shoot(GameObject shooter)
        {
            var projectile = Object.Instantiate(prefab, new Vector3(0, 0, 0), Quaternion.identity);
            projectile.parent = shooter;
            return projectile;
        }
        var own = Shoot(level.player.gameObject);
        var another = Shoot(level.player.gameObject);
        Engine.Run(0.1f);
        Assert.True(own && another);
        Assert.Equal(100, level.tank.HP);
        Assert.Null(Object.FindObjectOfType<ImpactWOdmg>());
        var shot = Shoot(level.controller.gameObject);
        Engine.Step();
        Assert.Equal(90, level.tank.HP);
        Assert.False(shot);
        Assert.NotNull(Object.FindObjectOfType<ImpactWOdmg>());
    }

    [Fact]
    public void AnEnemyTankLosesHPJoinsTheBattleAndIsDestroyedWithItsDrop()
    {
        var enemy = level.AddEnemy(4, 6, 5);
        enemy.drop.Add(Level.Prefab("Drop").AddComponent<TakebleItem>());
        enemy.Impact = Impact().gameObject;
        Engine.Step();
        enemy.TakeDamage(10, enemy.gameObject);
        Assert.Equal(20, enemy.HP);
        Assert.True(enemy.HP_Progressbar.enabled);
        Assert.Equal(2 / 3f, enemy.HP_Progressbar.fillAmount, 3);
        Assert.Equal(AiForTanks.behavior.fight, enemy.GetComponent<AiForTanks>().behaviorNow);
        Assert.Same(level.player, enemy.GetComponentInChildren<LookOnPlayer>().target);
        enemy.TakeDamage(20, enemy.gameObject);
        Engine.Step();
        Assert.False(enemy);
        Assert.NotNull(Object.FindObjectOfType<ImpactWOdmg>());
        Assert.NotNull(Object.FindObjectOfType<TakebleItem>());
        Assert.Equal(1, level.controller.kills);
    }

    [Fact]
    public void HitsGoToTheKindOfObjectHitAndItsHPBarTakesItsSidesColour()
    {
        var tower = Target<TurretTower>();
        var generator = Target<ShieldGenerator>();
        Engine.Step();
        foreach (Destructible target in new Destructible[] { tower, generator, level.tank })
            target.TakeDamage(10, target.gameObject);
        Assert.Equal((30, 30, 90), (tower.HP, generator.HP, level.tank.HP));
        Assert.Equal(new Color(0.75f, 0.25f, 0), tower.HP_Progressbar.color);
        Assert.Equal(new Color(0.75f, 0.25f, 0), generator.HP_Progressbar.color);
        Assert.Equal(0.1f, level.tank.HP_Progressbar.color.r, 3);
        Assert.Equal(0.9f, level.tank.HP_Progressbar.color.g, 3);
        tower.TakeDamage(30, tower.gameObject);
        generator.TakeDamage(30, generator.gameObject);
        Engine.Step();
        Assert.False(tower || generator);
        Assert.Equal(2, level.controller.kills);
    }

    [Fact]
    public void ThePlayersHPTextFallsAndAtZeroTheGameIsOver()
    {
        Engine.Step();
        level.tank.TakeDamage(30, level.player.gameObject);
        Assert.Equal("70 / 100", level.player.textHP.text);
        Assert.False(level.controller.gameOver_image.activeSelf);
        level.controller.kills = 3;
        level.tank.TakeDamage(70, level.player.gameObject);
        Assert.True(Cursor.visible);
        Assert.True(level.controller.gameOver_image.activeSelf);
        Assert.Equal("Kills : 3", level.controller.kills_info_lose.text);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void AShieldTakesTheHitsUntilItsGeneratorsFallOrItsHPRunsOut()
    {
        var enemy = level.AddEnemy(4, 6, 5);
        var fed = ShieldOn(enemy);
        var generator = Target<ShieldGenerator>();
        fed.generator.Add(generator);
        var worn = ShieldOn(level.tank);
        worn.HP = 15;
        Engine.Step();

        enemy.TakeDamage(10, enemy.gameObject);
        Assert.Equal(30, enemy.HP);
        Assert.True(fed.GetComponent<Animator>().GetBool("ShowTheShield"));
        generator.TakeDamage(40, generator.gameObject);
        Engine.Step();
        Assert.False(fed);
        enemy.TakeDamage(10, enemy.gameObject);
        Assert.Equal(20, enemy.HP);

        level.tank.TakeDamage(10, level.player.gameObject);
        Assert.Equal((100, 5), (level.tank.HP, worn.HP));
        Assert.True(worn.GetComponent<Animator>().GetBool("ShowTheShield"));
        level.tank.TakeDamage(10, level.player.gameObject);
        Engine.Step();
        Assert.False(worn);
        level.tank.TakeDamage(10, level.player.gameObject);
        Assert.Equal(90, level.tank.HP);
    }

    [Fact]
    public void AnExplosionDeals50ToEachDestructibleItTouchesUntilItsClipEnds()
    {
        var enemy = level.AddEnemy(0.8f, 1, 0);
        var blast = Level.Make("Blast", 0.5f, 0);
        Level.Box(blast, 1, true);
        var impact = blast.AddComponent<ImpactWOdmg>();
        Engine.Step();
        Assert.Equal(50, level.tank.HP);
        Assert.False(enemy);
        impact.DestroyGO();
        Engine.Step();
        Assert.False(impact);
    }

    [Fact]
    public void BreakablePropsBreakOnceAndTheBrokenBridgeDestroysWhatFallsIn()
    {
        var prop = Level.Make("Barrel", 1.5f, 0);
        Level.Box(prop, 1, true);
        var renderer = prop.AddComponent<SpriteRenderer>();
        var breakable = prop.AddComponent<BrokebleSOmething>();
        breakable.second = new Sprite();
        breakable.impact = Impact();
        Engine.Step();
        Hold("d", 1);
        Hold("a", 1);
        Hold("d", 1);
        Assert.Same(breakable.second, renderer.sprite);
        Assert.Null(prop.GetComponent<Collider2D>());
        Assert.Single(Object.FindObjectsOfType<ImpactWOdmg>());

        var enemy = level.AddEnemy(4, 6, 5);
        var bridge = Level.Make("Bridge", 6, 5);
        var collider = Level.Box(bridge, 1, true);
        bridge.AddComponent<BrokeBrigeNewCollider>();
        Engine.Step();
        Assert.False(enemy);
        Engine.Run(0.1f);
        Assert.False(collider.isTrigger);
    }
}
