using UnityEngine;

public class StandartMenuButton : MonoBehaviour
{
    public GameObject thisWindow;
    public GameObject anotherWindow;
    public void OnButtonPress()
    {
        anotherWindow.SetActive(true);
        thisWindow.SetActive(false);
    }
}
