using UnityEngine;
using UnityEngine.SceneManagement;

public class TestRestartLvl : MonoBehaviour
{
    public int num_of_scene_on_build;

    // Update is called once per frame
    void Update()
    {
        // Reloads this build-index scene on every frame Enter is held.
        if (Input.GetKey(KeyCode.Return))
            SceneManager.LoadScene(num_of_scene_on_build);
    }
}
