/*
 * Holds a level's state and end screens. Ground buttons report to VerifyDidDoorsOpen, which opens
 * every registered hatch. Once all buttons are pressed, it opens the doors, sets the boss flag and
 * switches the camera's music to the boss clip. GameOver and LevelClear show their panel with the
 * kill count and freeze time; LevelClear also saves the player's stats. Start hides both panels
 * and gives each button a reference back here.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelController : MonoBehaviour
{
    public List<Door> doors;
    public List<ButtonOnGround> buttons;
    public bool ConditionsAllTrue;
    public bool Scene_Has_the_Boss = true;
    public FollowTheMouse mouse;
    [HideInInspector]
    public List<Hatch> hatches;
    public Player player;
    public AudioClip BossAudio;
    public AudioSource camera_Audio_Source;
    public GameObject gameOver_image;
    public GameObject win_image;
    public Text kills_info_win;
    public Text kills_info_lose;
    public int kills;
    public BrokeBrige brigeLink;
    public bool brige_Was_Broken;
    /// <summary>
    /// Hatches are opened on every call, before any button check.
    /// </summary>
    public void VerifyDidDoorsOpen()
    {
        foreach (Hatch hatch in hatches)
        {
            hatch.TryOpen();
        }
        
        // The door step is reached only if the loop finishes, that is, when every button has
        // wasTap. An untapped button returns early, even if ConditionsAllTrue was already set by
        // the buttons before it.
        foreach (ButtonOnGround button in buttons)
        {
            if(button.wasTap == false)
            {
                return;
            }
            else
            {
                ConditionsAllTrue = true;
            }
        }
        if(ConditionsAllTrue)
        {
            // In one call every closed door opens and the boss clip restarts once per door. Later
            // calls return at the first door, which is already open, so the music is not
            // restarted.
            foreach(Door item in doors)
            {
                if (!item.isOpened)
                {
                    item.OpenTheDoors();
                    Scene_Has_the_Boss = true;
                    if(camera_Audio_Source != null)
                    {
                        camera_Audio_Source.clip = BossAudio;
                        camera_Audio_Source.Play();
                    }
                }
                else
                {
                    return;
                }
                
            }
        }
    }
    public void musicOff()
    {
        camera_Audio_Source.Stop();
    }
    public void GameOver()
    {
        gameOver_image.SetActive(true);
        kills_info_lose.text = "Kills : " + kills;
        // A timeScale of 0 halts time-based motion; StartTheGame sets it back to 1.
        Time.timeScale = 0;
    }
    public void LevelClear()
    {
        win_image.SetActive(true);
        kills_info_win.text = "Kills : " + kills;
        Time.timeScale = 0;
        SaveStats();
    }
    void Start()
    {
        gameOver_image.SetActive(false);
        win_image.SetActive(false);
        if (buttons != null)
        {
            foreach (var button in buttons)
            {
                button.levelController = this;
            }
        }
    }
    /// <summary>
    /// Writes the player's state to PlayerPrefs under fixed keys and prints each value back.
    /// anotherGun and ammoCount need at least two entries; an empty second gun slot is saved as -1.
    /// CurrentLVL is the active scene's build index, which StartTheGame reads to choose the next
    /// scene.
    /// </summary>
    public void SaveStats()
    {
        PlayerPrefs.SetInt("FirstGame", 1);
        print(PlayerPrefs.GetInt("FirstGame"));
        PlayerPrefs.SetInt("Health", player.GetComponent<Tank>().HP);
        print(PlayerPrefs.GetInt("Health"));
        PlayerPrefs.SetFloat("Speed", player.GetComponent<Tank>().speed);
        print(PlayerPrefs.GetFloat("Speed"));
        PlayerPrefs.SetInt("FirstTowerNum", player.anotherGun[0].GetComponent<Gun>().NUM_OF_GUN);
        print(PlayerPrefs.GetInt("FirstTowerNum"));
        if (player.anotherGun[1] != null)
            PlayerPrefs.SetInt("SecondTowerNum", player.anotherGun[1].GetComponent<Gun>().NUM_OF_GUN);
        else
            PlayerPrefs.SetInt("SecondTowerNum", -1);
        print(PlayerPrefs.GetInt("SecondTowerNum"));
        PlayerPrefs.SetInt("currentNumberOf_anotherGun", player.currentNumberOf_anotherGun);
        print(PlayerPrefs.GetInt("currentNumberOf_anotherGun"));
        PlayerPrefs.SetInt("ammoCount", player.ammoCount[0]);
        print(PlayerPrefs.GetInt("ammoCount"));
        PlayerPrefs.SetInt("ammoCount1", player.ammoCount[1]);
        print(PlayerPrefs.GetInt("ammoCount1"));
        PlayerPrefs.SetInt("gearsCount", player.gears);
        print(PlayerPrefs.GetInt("gearsCount"));
        PlayerPrefs.SetInt("CurrentLVL", SceneManager.GetActiveScene().buildIndex);
    }
}
