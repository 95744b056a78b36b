using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Test order is the file's order; Talk leaves the dialogue advanced, so later lines depend on
/// earlier ones.
/// </summary>
public class DialogTests : World
{
    readonly Level level;
    readonly dialog1 mechanic;

    // The mechanic robot stands on the player's tank, its text box hidden until "e".
    public DialogTests()
    {
        level = Level.Build();
        var go = Level.Make("Mechanic", 0, 0);
        Level.Box(go, 3, true);
        go.AddComponent<Animator>();
        mechanic = go.AddComponent<dialog1>();
        // At one character per 0.1 s, 0.5 s of typing shows about five characters (checked below).
        mechanic.rate_time = 0.1f;
        var box = Level.Make("Text box", 0, 0);
        mechanic.textField = Level.Make("Text", 0, 0, box.transform).AddComponent<Text>();
        mechanic.missed_QuestObj = Level.Make("Caterpillar track", 0, 0);
        // Hidden until the track is handed in; the quest test expects it shown then.
        mechanic.missed_QuestObj.SetActive(false);
        Engine.Step();
    }

    string Talk()
    {
        Hold("e", Engine.FrameTime);
        // Talk returns once typing ends, waiting at most 30 s.
        Engine.RunUntil(() => !mechanic.startShow, 30);
        return mechanic.textField.text;
    }

    [Fact]
    public void EOpensTheTextBoxAndTypesTheGreetingUntilThePlayerLeaves()
    {
        Assert.True(mechanic.GetComponent<Animator>().GetBool("show the _E_"));
        var box = mechanic.textField.transform.parent.gameObject;
        Assert.False(box.activeSelf);
        Hold("e", Engine.FrameTime);
        Engine.Run(0.5f);
        Assert.True(box.activeSelf);
        // 0.5 s / 0.1 s = 5 characters; the range allows a frame either way.
        Assert.InRange(mechanic.textField.text.Length, 4, 6);
        Assert.StartsWith(mechanic.textField.text, mechanic.a);
        // Driving off the mechanic hides the box and stops the typing.
        Hold("d", 1.5f);
        Assert.False(box.activeSelf);
        Assert.False(mechanic.startShow);
    }

    [Fact]
    public void TheMechanicAsksForTheTrackThanksForItAndRepairsForGears()
    {
        // With no delay, each Talk returns the whole line.
        mechanic.rate_time = 0;
        Assert.Equal(mechanic.a, Talk());
        // Without the track, the second talk gives c, not a again.
        Assert.Equal(mechanic.c, Talk());
        level.player.hasQuestObject = true;
        Assert.Equal(mechanic.b, Talk());
        Assert.Equal(4, level.tank.speed);
        Assert.True(mechanic.missed_QuestObj.activeSelf);
        Assert.True(level.player.questClear);

        // Repair needs at least 5 gears and HP at most 50; 4 gears or 51 HP gives no line and
        // changes nothing.
        level.player.gears = 4;
        level.tank.HP = 50;
        Assert.Equal("", Talk());
        level.player.gears = 5;
        level.tank.HP = 51;
        Assert.Equal("", Talk());
        Assert.Equal((51, 5), (level.tank.HP, level.player.gears));
        level.tank.HP = 50;
        Assert.Equal(mechanic.d, Talk());
        // Repair sets HP to 100 and spends every gear.
        Assert.Equal((100, 0), (level.tank.HP, level.player.gears));
        Assert.Equal("0", level.player.gear_count.text);
    }

    [Fact]
    public void TheGramophonePlaysTheBossMusicWhileThePlayerIsInItsZone()
    {
        var gramophone = Level.Make("Gramophone", 5, 5).AddComponent<PlayGramaphone>();
        gramophone.gameObject.AddComponent<Animator>();
        gramophone.bossMusic = new AudioClip();
        gramophone.cam_Audio = level.controller.camera_Audio_Source;
        var zone = Level.Make("Gramophone zone", 4, 0);
        Level.Box(zone, 1, true);
        zone.AddComponent<GramaphoneStarter>().gramophone = gramophone;
        Engine.Run(0.2f);
        Assert.False(gramophone.cam_Audio.isPlaying);
        // At about 3 units a second, 1.5 s of "d" drives into the zone at x = 4.
        Hold("d", 1.5f);
        Assert.True(gramophone.GetComponent<Animator>().GetBool("PlayGramophon"));
        Assert.Same(gramophone.bossMusic, gramophone.cam_Audio.clip);
        Assert.True(gramophone.cam_Audio.isPlaying);
        level.controller.musicOff();
        Engine.Run(0.2f);
        Assert.False(gramophone.cam_Audio.isPlaying);
    }
}
