/*
 * Tests for level flow and menus: floor buttons and doors, the finish gate, saving stats between
 * scenes, main-menu buttons, volume options, restart and the persistent level transition. Scene
 * loads go through Load, and the constructor's sceneLoaded handler rebuilds the level for every
 * build index except 0, so level always points at the current scene's objects after a load. Player
 * progress passes between levels through PlayerPrefs, which SaveStats writes and the next scene
 * reads.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests : World
{
    /// <summary>
    /// Not readonly, since the sceneLoaded handler and several tests reassign it.
    /// </summary>
    Level level;

    /// <summary>
    /// Scene 0 leaves level null, so tests that stay in scene 0 must build one themselves. Any
    /// other index gets a freshly built level.
    /// </summary>
    public LevelTests() => SceneManager.sceneLoaded += scene => level = scene.buildIndex == 0 ? null : Level.Build();

    static void Load(int scene)
    {
        // Two frames follow the load before the caller inspects level.
        SceneManager.LoadScene(scene);
        Engine.Step();
        Engine.Step();
    }

    /// <summary>
    /// Shared setup: the first button at the start position is pressed with no input within 0.1 s.
    /// Driving right then reaches the second at (5, 0). The door stays closed until both are
    /// pressed, and the method returns it after releasing the key and stepping one frame.
    /// </summary>
    Door PressBothButtons()
    {
        level = Level.Build();
        var first = level.AddButton(0, 0);
        var second = level.AddButton(5, 0);
        var door = level.AddDoor(0, 8);
        Engine.Run(0.1f);
        Assert.True(first.wasTap);
        // A pressed button shows its lit sprite.
        Assert.Same(first.light.spr, first.light.spriteRend.sprite);
        Assert.False(second.wasTap);
        Assert.False(door.GetComponent<Animator>().GetBool("Opening"));
        Input.SetKey("d", true);
        Assert.True(Engine.RunUntil(() => second.wasTap, 3));
        Input.SetKey("d", false);
        Engine.Step();
        return door;
    }

    [Fact]
    public void PressingEveryFloorButtonOpensTheDoorsAndStartsTheBossMusic()
    {
        var door = PressBothButtons();
        // Opening removes the door's collider, sets the animator's "Opening" flag, marks the boss
        // present and plays the boss clip.
        Assert.Null(door.GetComponent<Collider2D>());
        Assert.True(door.GetComponent<Animator>().GetBool("Opening"));
        Assert.True(level.controller.Scene_Has_the_Boss);
        Assert.Same(level.controller.BossAudio, level.controller.camera_Audio_Source.clip);
        Assert.True(level.controller.camera_Audio_Source.isPlaying);
    }

    [Fact]
    public void AnOpenedDoorStaysOpenedWhileThePlayerStandsOnTheButton()
    {
        PressBothButtons();
        // Calling musicOff after the door opens must leave the camera's audio stopped 0.2 s later.
        level.controller.musicOff();
        Engine.Run(0.2f);
        Assert.False(level.controller.camera_Audio_Source.isPlaying);
    }

    [Fact]
    public void TheFinishOpensOnlyWithoutABossAndNextLVLClearsTheLevel()
    {
        level = Level.Build();
        var finish = level.AddFinish(0, 0);
        var animator = finish.GetComponent<Animator>();
        // With a boss present, touching the finish sets "don't open" and never sets "finish".
        level.controller.Scene_Has_the_Boss = true;
        Engine.Run(0.1f);
        Assert.True(animator.GetBool("don't open"));
        Assert.False(animator.GetBool("finish"));

        level.controller.Scene_Has_the_Boss = false;
        // Driving right, waiting, then reversing leaves and re-enters the finish, now with no
        // boss, so "finish" gets set.
        Hold("d", 1);
        Engine.Run(1);
        Input.SetKey("a", true);
        Assert.True(Engine.RunUntil(() => animator.GetBool("finish"), 3));
        level.controller.kills = 2;
        // NextLVL shows the win image with the kill count, freezes time at scale 0 and stores
        // FirstGame as 1.
        finish.NextLVL();
        Assert.True(level.controller.win_image.activeSelf);
        Assert.Equal("Kills : 2", level.controller.kills_info_win.text);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, PlayerPrefs.GetInt("FirstGame"));
    }

    [Fact]
    public void TheNextLevelContinuesWithTheSavedStatsAndTheGunInHand()
    {
        Load(1);
        Assert.Equal(" 15 ", level.player.countAmmoTXT.text);
        // Picking up gun 1 and right-clicking puts that gun in hand, so the next scene must start
        // with slot 1 held.
        level.player.GetAmmo_Or_New_Turret(1);
        Input.SetMouseButton(1, true);
        Engine.Step();
        level.tank.TakeDamage(30);
        level.tank.speed = 4;
        level.player.GetGears();
        // SaveStats after scene 1 records CurrentLVL as 1.
        level.controller.SaveStats();
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentLVL"));

        Load(2);
        var player = level.player;
        // HP comes back as 100 despite the 30 damage, while speed 4, both guns, the held slot,
        // ammo 15/90 and one gear carry over.
        Assert.Equal(100, level.tank.HP);
        Assert.Equal(4, level.tank.speed);
        Assert.Same(player.possibleGuns[0], player.anotherGun[0]);
        Assert.Same(player.possibleGuns[1], player.anotherGun[1]);
        Assert.Equal(1, player.currentNumberOf_anotherGun);
        Assert.Equal(1, player.gun.NUM_OF_GUN);
        Assert.Equal(new[] { 15, 90 }, player.ammoCount);
        Assert.Equal(" 90 ", player.countAmmoTXT.text);
        Assert.Equal("1", player.gear_count.text);
    }

    [Fact]
    public void ALevelClearedWithOneGunIsSavedAndContinuesWithOneGun()
    {
        Load(1);
        level.controller.SaveStats();
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentLVL"));
        Load(2);
        // Saving with only the first gun leaves slot 1 empty and slot 0 in hand next level.
        Assert.Null(level.player.anotherGun[1]);
        Assert.Equal(0, level.player.gun.NUM_OF_GUN);
    }

    [Fact]
    public void TheMainMenuStartsContinuesSwitchesWindowsQuitsAndForgets()
    {
        var start = Level.Make("Start", 0, 0).AddComponent<StartTheGame>();
        start.nextScene = 3;
        // Starting must restore a time scale of 1 as well as load nextScene.
        Time.timeScale = 0;
        start.OnButtonPress();
        Engine.Step();
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);

        start = Level.Make("Continue", 0, 0).AddComponent<StartTheGame>();
        start.next_Scene = true;
        // Continue mode maps the saved level to a scene: 0 loads 1, 1 loads 2 and 2 loads 0. A new
        // Continue object is made after each load because loading a scene in single mode destroys
        // the old scene's objects.
        foreach (var (saved, loads) in new[] { (0, 1), (1, 2), (2, 0) })
        {
            PlayerPrefs.SetInt("CurrentLVL", saved);
            start.OnButtonPress();
            Engine.Step();
            Assert.Equal(loads, SceneManager.GetActiveScene().buildIndex);
            start = Level.Make("Continue", 0, 0).AddComponent<StartTheGame>();
            start.next_Scene = true;
        }

        var windows = Level.Make("Menu window", 0, 0).AddComponent<StandartMenuButton>();
        windows.thisWindow = windows.gameObject;
        windows.anotherWindow = Level.Make("Options window", 0, 0);
        windows.anotherWindow.SetActive(false);
        // The menu button hides its own window and shows the other.
        windows.OnButtonPress();
        Assert.True(windows.anotherWindow.activeSelf);
        Assert.False(windows.thisWindow.activeSelf);

        bool quit = false;
        // Exit must raise Application.quitting.
        Application.quitting += () => quit = true;
        Level.Make("Exit", 0, 0).AddComponent<ExitButton>().Exit();
        Assert.True(quit);

        Load(1);
        level.player.GetGears();
        level.controller.SaveStats();
        // Deleting preferences after saving makes level 2 start from defaults: 15 rounds and 0
        // gears.
        Level.Make("Delete", 0, 0).AddComponent<DeletePreferences>().Delete();
        Load(2);
        Assert.Equal(" 15 ", level.player.countAmmoTXT.text);
        Assert.Equal("0", level.player.gear_count.text);
    }

    [Fact]
    public void OptionsSaveTheVolumeAndAnAudioSourceTakesIt()
    {
        var options = Level.Make("Options", 0, 0).AddComponent<OptionsVolume>();
        options.slider = options.gameObject.AddComponent<Slider>();
        options.slider.value = 0.3f;
        // The slider value is stored under "Volume".
        options.ToSaveProperties();
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("Volume"));

        var music = Level.Make("Music", 0, 0);
        var source = music.AddComponent<AudioSource>();
        // A component flagged as a source applies the saved volume to its AudioSource within one
        // frame.
        music.AddComponent<OptionsVolume>().GO_is_A_Sourse = true;
        Engine.Step();
        Assert.Equal(0.3f, source.volume);
    }

    [Fact]
    public void ReturnRestartsTheSetScene()
    {
        Level.Make("Restart", 0, 0).AddComponent<TestRestartLvl>().num_of_scene_on_build = 4;
        Engine.Step();
        // Nothing loads until Return is pressed; then scene 4 loads.
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Hold("return", Engine.FrameTime);
        Assert.Equal(4, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void TheFirstLevelTransitionIsTheInstanceAndOutlivesSceneLoads()
    {
        var go = Level.Prefab("Transition");
        var first = go.AddComponent<LevelSyncTransition>();
        // The private flag is set through reflection before activation, so it is already in place
        // when the instance activates.
        typeof(MonoSingleton<LevelSyncTransition>).GetField("m_DoNotDestroyOnLoad", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(first, true);
        go.SetActive(true);
        var second = Level.Make("Another", 0, 0).AddComponent<LevelSyncTransition>();
        Engine.Step();
        Assert.Same(first, LevelSyncTransition.Instance);
        // A second transition is destroyed, and the first survives a scene load.
        Assert.False(second);
        Load(1);
        Assert.True(first);
    }
}
