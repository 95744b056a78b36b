/*
 * Handles a menu button. It restores normal time, then loads the fixed nextScene or, when
 * next_Scene is set, the scene after the saved CurrentLVL, cycling 0 to 1, 1 to 2 and 2 back to 0.
 * Any other saved value loads nothing.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class StartTheGame : MonoBehaviour
{
    public int nextScene;
    public bool next_Scene;
    public void OnButtonPress()
    {
        Time.timeScale = 1;
        if(next_Scene)
        {
            if(PlayerPrefs.GetInt("CurrentLVL") == 0)
            {
                SceneManager.LoadScene(1);
            }
            else if(PlayerPrefs.GetInt("CurrentLVL") == 1)
            {
                SceneManager.LoadScene(2);
            }
            else if (PlayerPrefs.GetInt("CurrentLVL") == 2)
            {
                SceneManager.LoadScene(0);
            }
        }
        else
        {
            SceneManager.LoadScene(nextScene);
        }
    }
}
