// The host's part, as Unity's scene files would hold it: lays out a level's objects with the game's scripts.
// Prefabs are kept as inactive GameObjects, so they never run, collide or get found; sprites are blank placeholders.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the objects that the Add methods wire new pieces to: call Build first, since AddEnemy
/// reads player and explosion, and AddButton, AddDoor and AddFinish read controller.
/// </summary>
public class Level
{
    public LevelController controller;
    public Player player;
    public Tank tank;
    public CameraBehavior camera;
    public FollowTheMouse cursor;
    /// <summary>
    /// An inactive prefab shared as Impact by the player's tank and by every enemy that AddEnemy
    /// makes.
    /// </summary>
    public GameObject explosion;

    /// <summary>
    /// The parent is set before the position, so x and y are local to the parent when one is given
    /// and world coordinates otherwise; a fire point at (0, 0.6) under a gun sits 0.6 along the
    /// gun's own up.
    /// </summary>
    public static GameObject Make(string name, float x, float y, Transform parent = null)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// Deactivated at once, so components added to it later are not awoken, because AddComponent
    /// only wakes components on an object active in its hierarchy; a copy wakes them when it is
    /// made active.
    /// </summary>
    public static GameObject Prefab(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// A square collider; trigger is true for bullets, buttons and the finish, and false for the
    /// tanks and the doors.
    /// </summary>
    public static BoxCollider2D Box(GameObject go, float size, bool trigger)
    {
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(size, size);
        box.isTrigger = trigger;
        return box;
    }

    public static Text Label(string name) => Make(name, 0, 0).AddComponent<Text>();

    /// <summary>
    /// A RectTransform child at the owner's centre; its Image is handed to a tank as
    /// HP_Progressbar.
    /// </summary>
    public static Image Bar(GameObject owner)
    {
        var bar = new GameObject("HP bar", typeof(RectTransform));
        bar.transform.SetParent(owner.transform);
        bar.transform.localPosition = new Vector3(0, 0, 0);
        return bar.AddComponent<Image>();
    }

    /// <summary>
    /// Each call makes its own prefab: Build makes one at damage 10, velocity 20 for guns 0 to 2
    /// and one at 30, 8 for the rocket gun, and AddEnemy makes one at 10, 10 per enemy. The
    /// Rigidbody2D lets its contacts be reported, since a pair is only checked when one side has a
    /// body.
    /// </summary>
    public static Projectile Bullet(int dmg, float velocity)
    {
        var go = Prefab("Bullet");
        var projectile = go.AddComponent<Projectile>();
        projectile.rig = go.AddComponent<Rigidbody2D>();
        Box(go, 0.2f, true);
        projectile.dmg = dmg;
        projectile.velocity = velocity;
        projectile.lifeTime = 2;
        return projectile;
    }

    /// <summary>
    /// Each call gives a fresh asset, so a flag set on one gun's properties stays with that gun;
    /// both sprite slots hold blank sprites.
    /// </summary>
    public static GunProperties Properties(int number, Projectile projectile, float rateOfFire)
    {
        var properties = ScriptableObject.CreateInstance<GunProperties>();
        properties.m_sprite = new[] { new Sprite(), new Sprite() };
        properties.m_projectile = projectile;
        properties.m_rateOfFire = rateOfFire;
        properties.number = number;
        return properties;
    }

    // A gun with its sprite and a fire point ahead of it.
    public static Gun Arm(GameObject go, GunProperties properties)
    {
        var gun = go.AddComponent<Gun>();
        gun.spriteRenderer = go.AddComponent<SpriteRenderer>();
        gun.firePoint = Make("Fire point", 0, 0.6f, go.transform).transform;
        gun.gunProperties = properties;
        // Copied from properties.number so the component and its asset carry the same gun number.
        gun.NUM_OF_GUN = properties.number;
        return gun;
    }

    // A gun prefab for the player's tank, turned to the cursor by LookOnMouse.
    public static GameObject PlayerGun(int number, Projectile projectile, float rateOfFire)
    {
        var go = Prefab("Gun " + number);
        Arm(go, Properties(number, projectile, rateOfFire));
        go.AddComponent<LookOnMouse>();
        return go;
    }

    // The camera, the level controller with its images and texts, the cursor and the player's tank at (0, 0).
    public static Level Build()
    {
        var level = new Level();
        level.explosion = Prefab("Explosion");
        level.explosion.AddComponent<Animator>();

        var cursor = new GameObject("Cursor", typeof(RectTransform));
        level.cursor = cursor.AddComponent<FollowTheMouse>();
        level.cursor.img = cursor.AddComponent<Image>();

        var go = Make("Player", 0, 0);
        go.tag = "Player";
        level.tank = go.AddComponent<Tank>();
        // HP starts equal to MaxHP: 100 for the player against 30 for an enemy.
        level.tank.HP = level.tank.MaxHP = 100;
        level.tank.speed = 3;
        level.tank.Impact = level.explosion;
        level.tank.HP_Progressbar = Bar(go);
        go.AddComponent<Rigidbody2D>();
        Box(go, 1, false);
        go.AddComponent<Animator>();
        level.player = go.AddComponent<Player>();
        level.player.robot = level.tank;
        level.player.textHP = Label("HP text");
        level.player.countAmmoTXT = Label("Ammo text");
        level.player.gear_count = Label("Gear text");
        // The four guns by number: the tank's own, a mini gun, a shotgun and a rocket launcher.
        Projectile bullet = Bullet(10, 20), rocket = Bullet(30, 8);
        rocket.isRocket = true;
        // Indexed by gun number: gun 0 gets 0.5, gun 1 gets 0.1, and guns 2 and 3 get 1.
        float[] rateOfFire = { 0.5f, 0.1f, 1, 1 };
        // Traced: i = 3 takes the rocket and rate 1, while i = 0, 1 and 2 share the one bullet
        // prefab.
        for (int i = 0; i < 4; i++) level.player.possibleGuns[i] = PlayerGun(i, i == 3 ? rocket : bullet, rateOfFire[i]);
        // Set after the loop on gun 2's own GunProperties, which no other gun shares.
        level.player.possibleGuns[2].GetComponent<Gun>().gunProperties.is_Gun_ShotGun = true;
        level.player.anotherGun[0] = level.player.possibleGuns[0];

        var camera = Make("Camera", 0, 0);
        level.camera = camera.AddComponent<CameraBehavior>();
        level.camera.pl = level.player;

        level.controller = Make("Level", 0, 0).AddComponent<LevelController>();
        // Build places no boss; Program adds a Boss component to one enemy afterwards.
        level.controller.Scene_Has_the_Boss = false;
        level.controller.player = level.player;
        level.controller.mouse = level.cursor;
        level.controller.camera_Audio_Source = camera.AddComponent<AudioSource>();
        level.controller.BossAudio = new AudioClip();
        level.controller.gameOver_image = Make("Game over", 0, 0);
        level.controller.win_image = Make("Win", 0, 0);
        level.controller.kills_info_lose = Label("Kills (game over)");
        level.controller.kills_info_win = Label("Kills (win)");
        // Links back the other way, so the player and the controller each hold the other.
        level.player.levelController = level.controller;
        return level;
    }

    // An enemy tank patrolling between two points on a row, its turret aimed by LookOnPlayer.
    public Tank AddEnemy(float fromX, float toX, float y)
    {
        // Placed at toX, so the tank starts on its second patrol point.
        var go = Make("Enemy", toX, y);
        go.tag = "enemy";
        var enemy = go.AddComponent<Tank>();
        enemy.HP = enemy.MaxHP = 30;
        enemy.speed = 2;
        enemy.Impact = explosion;
        enemy.agressor = player;
        enemy.HP_Progressbar = Bar(go);
        go.AddComponent<Rigidbody2D>();
        Box(go, 1, false);
        go.AddComponent<Animator>();
        var turret = Make("Turret", 0, 0, go.transform);
        // Gun number 0, firing a bullet of damage 10 and velocity 10 at rate of fire 1; the turret
        // is a child, so it moves with the tank.
        Arm(turret, Properties(0, Bullet(10, 10), 1));
        turret.AddComponent<LookOnPlayer>().stepLength = 6;
        var ai = go.AddComponent<AiForTanks>();
        // Patrol points are made without a parent, so they stay put while the tank moves;
        // AddEnemy(6, 9, 0) gives points at (6, 0) and (9, 0).
        ai.points.Add(Make("Patrol point", fromX, y).AddComponent<PatrolPoints>());
        ai.points.Add(Make("Patrol point", toX, y).AddComponent<PatrolPoints>());
        ai.time_of_sleep = 1;
        return enemy;
    }

    // A floor button with its light, told to the level controller.
    public ButtonOnGround AddButton(float x, float y)
    {
        var go = Make("Button", x, y);
        // A trigger box, so driving onto the button sends trigger messages instead of a collision.
        Box(go, 1, true);
        var button = go.AddComponent<ButtonOnGround>();
        var light = Make("Light", 0, 0, go.transform);
        light.AddComponent<SpriteRenderer>();
        button.light = light.AddComponent<lightOnBotton>();
        button.light.spriteRend = light.GetComponent<SpriteRenderer>();
        button.light.spr = new Sprite();
        // Registered with the controller, so Build must have run first.
        controller.buttons.Add(button);
        return button;
    }

    public Door AddDoor(float x, float y)
    {
        var go = Make("Door", x, y);
        Box(go, 1, false);
        go.AddComponent<Animator>();
        var door = go.AddComponent<Door>();
        controller.doors.Add(door);
        return door;
    }

    public FinishLevel AddFinish(float x, float y)
    {
        var go = Make("Finish", x, y);
        Box(go, 1, true);
        go.AddComponent<Animator>();
        var finish = go.AddComponent<FinishLevel>();
        finish.levelC = controller;
        return finish;
    }
}
