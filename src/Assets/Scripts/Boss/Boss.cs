using UnityEngine;

public class Boss : Destructible
{
    public LevelController lc;
    /// <summary>
    /// Runs on any destruction, scene unload included: clears the boss flag and stops the music.
    /// </summary>
    void OnDestroy()
    {
        lc.Scene_Has_the_Boss = false;
        lc.musicOff();
    }
}
