/*
 * Tests for the player's tank and its guns: firing and reload timing, gun kinds, the cursor ring,
 * switching guns, the camera, pause and item pickup. Each test starts from a fresh level with one
 * frame already run. Input is faked by setting keys, mouse buttons and mouse position, then
 * stepping the engine. Click presses and releases a button on separate frames, and the Item helper
 * lays a pickup on the tank. Ammo counts are per slot in ammoCount, with index 0 and 1 matching
 * the two gun slots in anotherGun.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class PlayerTests : World
{
    readonly Level level;
    /// <summary>
    /// Read through the level so it always reflects the current player object.
    /// </summary>
    Player player => level.player;

    public PlayerTests()
    {
        level = Level.Build();
        // One frame runs before each test, so the level's objects have started.
        Engine.Step();
    }

    /// <summary>
    /// The press and the release land on separate frames, so the button's down and up are each seen
    /// once.
    /// </summary>
    static void Click(int button)
    {
        Input.SetMouseButton(button, true);
        Engine.Step();
        Input.SetMouseButton(button, false);
        Engine.Step();
    }

    // An item laid on the player's tank, touched on the next frame.
    TakebleItem Item(TakebleItem.forWhat what)
    {
        var go = Level.Make("Item", player.transform.position.x, player.transform.position.y);
        go.AddComponent<Animator>();
        Level.Box(go, 1, true);
        var item = go.AddComponent<TakebleItem>();
        item.what = what;
        Engine.Step();
        return item;
    }

    [Fact]
    public void HoldingTheLeftButtonFiresWhenReloadedAndSpendsOneRoundAShot()
    {
        Input.mousePosition = new Vector3(500, 500, 0);
        Input.SetMouseButton(0, true);
        // The first shot comes within 0.6 s and spends one of the starting 15 rounds.
        Assert.True(Engine.RunUntil(() => player.ammoCount[0] == 14, 0.6f));
        Assert.Equal(" 14 ", player.countAmmoTXT.text);
        var bullet = Object.FindObjectOfType<Projectile>();
        // Equal x and y components of 14.1421 mean a 45° shot at speed 20, since 14.1421 × √2 ≈
        // 20.
        Assert.Equal(14.1421f, bullet.rig.velocity.x, 3);
        Assert.Equal(14.1421f, bullet.rig.velocity.y, 3);
        float x = bullet.transform.position.x;
        Engine.Step();
        // Over one frame the bullet moves by its velocity times the frame time.
        Assert.Equal(x + 14.1421f * Engine.FrameTime, bullet.transform.position.x, 3);
        Engine.Run(0.4f);
        // Still 14 after 0.4 s more, then 13 after another 0.2 s, so the reload ends between those
        // checks.
        Assert.Equal(14, player.ammoCount[0]);
        Engine.Run(0.2f);
        Assert.Equal(13, player.ammoCount[0]);
        Input.SetMouseButton(0, false);
        // The bullet is destroyed within 2 s.
        Assert.True(Engine.RunUntil(() => !bullet, 2));
    }

    [Fact]
    public void EachGunKindFiresItsWay()
    {
        var shotgun = player.possibleGuns[2];
        // Turning on sprite change lets the test see the fire sprite and its reset.
        shotgun.GetComponent<Gun>().gunProperties.change_Sprite_on_fire = true;
        player.GetAmmo_Or_New_Turret(2);
        Click(1);
        Input.SetMouseButton(0, true);
        // One shotgun shot uses 1 of its 12 rounds and spreads 7 projectiles with differing
        // velocities.
        Engine.RunUntil(() => player.ammoCount[1] == 11, 1.1f);
        Input.SetMouseButton(0, false);
        var fan = Object.FindObjectsOfType<Projectile>();
        Assert.Equal(7, fan.Length);
        Assert.NotEqual(fan[0].rig.velocity.x, fan[6].rig.velocity.x);
        var properties = player.gun.gunProperties;
        Assert.Same(properties.m_sprite[1], player.gun.spriteRenderer.sprite);
        Engine.Run(0.6f);
        // The fire sprite reverts to the idle sprite within 0.6 s.
        Assert.Same(properties.m_sprite[0], player.gun.spriteRenderer.sprite);

        // Gun 3 replaces the slot not in hand, slot 0, and the right click switches to it. One
        // shot leaves 6 of 7 rounds.
        player.GetAmmo_Or_New_Turret(3);
        Click(1);
        Input.mousePosition = new Vector3(400, 500, 0);
        Input.SetMouseButton(0, true);
        Engine.RunUntil(() => player.ammoCount[0] == 6, 1.1f);
        Input.SetMouseButton(0, false);
        Engine.Step();
        var rocket = System.Array.Find(Object.FindObjectsOfType<Projectile>(), p => p.isRocket);
        // Fired with the cursor straight above, the rocket flies up at 8. Once the cursor moves
        // down-left, two frames later its x velocity is -8, so it steers toward the cursor.
        Assert.Equal(8, rocket.rig.velocity.y, 3);
        Input.mousePosition = new Vector3(300, 400, 0);
        Engine.Step();
        Engine.Step();
        Assert.Equal(-8, rocket.rig.velocity.x, 3);
    }

    [Fact]
    public void TheCursorRingShowsTheReloadAndTurnsRedWithoutAmmo()
    {
        Engine.Run(0.1f);
        // A fill between 0.1 and 0.5 after 0.1 s shows the ring tracking reload progress.
        Assert.InRange(level.cursor.img.fillAmount, 0.1f, 0.5f);
        Assert.Equal(Color.white, level.cursor.img.color);
        player.ammoCount[0] = 0;
        Input.SetMouseButton(0, true);
        Engine.Run(1);
        Assert.Null(Object.FindObjectOfType<Projectile>());
        // With no ammo, holding fire spawns nothing, and the ring stays full and turns red.
        Assert.Equal(1, level.cursor.img.fillAmount);
        Assert.Equal(Color.red, level.cursor.img.color);
    }

    [Fact]
    public void TheGunTurnsToTheCursorThatFollowsTheMouse()
    {
        Input.mousePosition = new Vector3(700, 400, 0);
        Engine.Step();
        Assert.False(Cursor.visible);
        // The expected 300 is the mouse x of 700 less 400, so the ring's anchored x is measured
        // from x 400. The gun points straight right at the same height.
        Assert.Equal(300, level.cursor.GetComponent<RectTransform>().anchoredPosition.x);
        Assert.Equal(1, player.gun.transform.up.x, 3);
        Assert.Equal(0, player.gun.transform.up.y, 3);
    }

    [Fact]
    public void TheRightButtonSwitchesToTheOtherGunWhenThereIsOneAndNotWhileFiring()
    {
        Gun first = player.gun;
        Click(1);
        // With one gun, a right click changes nothing. While the left button is held, switching is
        // refused too.
        Assert.Same(first, player.gun);
        player.GetAmmo_Or_New_Turret(1);
        Input.SetMouseButton(0, true);
        Click(1);
        Input.SetMouseButton(0, false);
        Assert.Same(first, player.gun);
        Click(1);
        // Switching destroys the gun object in hand and builds slot 1's gun; the ammo text then
        // shows that slot's 90. Another click switches back to slot 0.
        Assert.False(first);
        Assert.Equal(1, player.gun.NUM_OF_GUN);
        Assert.Equal(1, player.currentNumberOf_anotherGun);
        Assert.Equal(" 90 ", player.countAmmoTXT.text);
        Click(1);
        Assert.Equal(0, player.gun.NUM_OF_GUN);
        Assert.Equal(0, player.currentNumberOf_anotherGun);
    }

    [Fact]
    public void TheCameraFollowsThePlayerAndJoltsForItsTime()
    {
        Hold("d", 0.5f);
        Engine.Step();
        Vector3 at = player.transform.position, camera = level.camera.transform.position;
        // The camera sits over the tank, 10 units behind on z.
        Assert.Equal((at.x, at.y, at.z - 10), (camera.x, camera.y, camera.z));
        // timeJolt is private, so reflection sets a 0.3 s jolt.
        typeof(CameraBehavior).GetField("timeJolt", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(level.camera, 0.3f);
        level.camera.ToJolt();
        Engine.Step();
        camera = level.camera.transform.position;
        Assert.NotEqual((at.x, at.y), (camera.x, camera.y));
        // The jolt shifts the camera by at most 0.5 on x; after 0.3 s it returns to the tank's x.
        Assert.InRange(camera.x - at.x, -0.5f, 0.5f);
        Engine.Run(0.3f);
        Assert.Equal(at.x, level.camera.transform.position.x);
    }

    [Fact]
    public void PPausesAndResumes()
    {
        Input.SetKey("d", true);
        // P sets time scale to 0 and shows the cursor. The tank, with D still held, does not move
        // until P is pressed again.
        Hold("p", Engine.FrameTime);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Cursor.visible);
        float x = player.transform.position.x;
        Engine.Run(0.5f);
        Assert.Equal(x, player.transform.position.x);
        Hold("p", Engine.FrameTime);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Cursor.visible);
        Engine.Run(0.5f);
        Assert.True(player.transform.position.x > x);
    }

    [Fact]
    public void GearsAreTakenOnContactAndOtherItemsWithE()
    {
        var gear = Item(TakebleItem.forWhat.gear);
        Engine.Step();
        // A gear is destroyed and counted one frame after contact, with no key.
        Assert.False(gear);
        Assert.Equal("1", player.gear_count.text);

        var quest = Item(TakebleItem.forWhat.quests);
        // A quest item only shows its E prompt on contact; it is taken, and destroyed, once E is
        // pressed.
        Assert.True(quest.GetComponent<Animator>().GetBool("show the _E_"));
        Engine.Run(0.1f);
        Assert.False(player.hasQuestObject);
        Hold("e", Engine.FrameTime);
        Assert.True(player.hasQuestObject);
        Assert.False(quest);

        Item(TakebleItem.forWhat.simpleAmmo);
        Hold("e", Engine.FrameTime);
        // Simple ammo adds 15 to the held gun's 15.
        Assert.Equal(" 30 ", player.countAmmoTXT.text);

        var prefab = Level.Prefab("Shield");
        prefab.AddComponent<Animator>();
        player.shield_prefab = prefab.AddComponent<Shield>();
        var shieldItem = Item(TakebleItem.forWhat.shield);
        Hold("e", Engine.FrameTime);
        Engine.Step();
        Assert.False(shieldItem);
        // Taking the shield builds the shield as a child of the player and hands it to the tank.
        Assert.Same(player.transform, player.shield_obj.transform.parent);
        Assert.Same(player.shield_obj, level.tank.shield);
    }

    [Fact]
    public void AmmoAddsToAHeldGunAndANewGunReplacesTheSlotNotInHand()
    {
        player.GetAmmo_Or_New_Turret(0);
        // Ammo for the held gun adds 15, so 15 becomes 30; gun 1 fills the empty slot with 90.
        // Repeats add 15 and 90, giving 45 and 180.
        Assert.Equal(new[] { 30, 0 }, player.ammoCount);
        player.GetAmmo_Or_New_Turret(1);
        Assert.Same(player.possibleGuns[1], player.anotherGun[1]);
        Assert.Equal(new[] { 30, 90 }, player.ammoCount);

        player.GetAmmo_Or_New_Turret(1);
        player.GetAmmo_Or_New_Turret(0);
        Assert.Equal(new[] { 45, 180 }, player.ammoCount);
        player.GetAmmo_Or_New_Turret(2);
        // Gun 2 replaces slot 1, the slot not in hand, and sets its count to 12.
        Assert.Same(player.possibleGuns[2], player.anotherGun[1]);
        Assert.Equal(new[] { 45, 12 }, player.ammoCount);
        Click(1);
        // After switching to slot 1, gun 3 replaces slot 0 with 7 rounds. The text shows the held
        // slot's 12.
        player.GetAmmo_Or_New_Turret(3);
        Assert.Same(player.possibleGuns[3], player.anotherGun[0]);
        Assert.Equal(new[] { 7, 12 }, player.ammoCount);
        Assert.Equal(" 12 ", player.countAmmoTXT.text);
    }
}
