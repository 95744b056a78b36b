// The start: plays Unity's part for the game's scripts. Scene 0 is the main menu, scene 1 a small level;
// the example presses Start, then drives, aims and fires with input, and calls the "finish" clip's event.
using UnityEngine;
using UnityEngine.SceneManagement;

// Filled in by the sceneLoaded handler below, so they stay null until a scene has loaded.
Level level = null;
StartTheGame menu = null;
Tank boss = null;
ButtonOnGround button = null;
Door door = null;
FinishLevel finish = null;
SceneManager.sceneLoaded += scene =>
{
    // Scene 0 holds just the menu; every other index builds the level.
    if (scene.buildIndex == 0)
    {
        menu = Level.Make("Menu", 0, 0).AddComponent<StartTheGame>();
        menu.next_Scene = true;
        return;
    }
    level = Level.Build();
    button = level.AddButton(0, 3);
    door = level.AddDoor(0, 6);
    boss = level.AddEnemy(6, 9, 0);
    boss.gameObject.AddComponent<Boss>().lc = level.controller;
    finish = level.AddFinish(-4, 0);
};

// Reads level, so it works only once a non-zero scene has loaded.
void Say(string step) => System.Console.WriteLine($"{step}: player at {level.player.transform.position}, HP {level.player.textHP.text}, ammo{level.player.countAmmoTXT.text}, kills {level.controller.kills}");

// LoadScene only records the request, which takes effect at the end of a frame, so the menu exists
// only after the next Step.
SceneManager.LoadScene(0);
Engine.Step();
System.Console.WriteLine("main menu: Start pressed");
menu.OnButtonPress();
Engine.Step();
Engine.Step();
Say($"scene {SceneManager.GetActiveScene().buildIndex} loaded");

Input.SetKey("w", true);
Engine.RunUntil(() => button.wasTap, 5);
Input.SetKey("w", false);
Engine.Step();
Say($"on the floor button: door opened {door.isOpened}, boss music playing {level.controller.camera_Audio_Source.isPlaying}");

Input.SetKey("s", true);
Engine.RunUntil(() => level.player.transform.position.y <= 0, 5);
Input.SetKey("s", false);
Say("back off the button");

Input.SetMouseButton(0, true);
Engine.RunUntil(() =>
{
    if (boss)
    {
        Vector3 aim = boss.transform.position - level.player.transform.position;
        // Offsets the mouse from (400, 400) by the vector from the player to the boss: boss at (9,
        // 0) and player at (0, 0) give (409, 400).
        Input.mousePosition = new Vector3(400 + aim.x, 400 + aim.y, 0);
    }
    // Uses the Object bool conversion, which turns false once the boss is destroyed.
    return !boss;
}, 30);
Input.SetMouseButton(0, false);
Engine.Step();
Say($"fired at the boss tank until it was destroyed: level has a boss {level.controller.Scene_Has_the_Boss}");

Input.SetKey("a", true);
var finishAnimator = finish.GetComponent<Animator>();
Engine.RunUntil(() => finishAnimator.GetBool("finish"), 10);
Input.SetKey("a", false);
Say("drove into the finish");

// Animator clips don't play, so the finish clip's event is called by hand.
finish.NextLVL();
Engine.Step();
System.Console.WriteLine($"level cleared: win image shown {level.controller.win_image.activeSelf}, {level.controller.kills_info_win.text}, saved CurrentLVL {PlayerPrefs.GetInt("CurrentLVL")}");
