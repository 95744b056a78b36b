/*
 * Erases all PlayerPrefs keys and values when Delete is called.
 */
using UnityEngine;

public class DeletePreferences : MonoBehaviour
{
    public void Delete()
    {
        PlayerPrefs.DeleteAll();
    }
}
