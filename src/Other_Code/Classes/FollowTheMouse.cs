/*
 * Hides the system cursor and, each frame, places this UI element at the mouse position offset by
 * -400 on both axes.
 */
using UnityEngine;
using UnityEngine.UI;

public class FollowTheMouse : MonoBehaviour
{
    public Image img;
    void Start()
    {
        Cursor.visible = false;
    }
    void Update()
    {
        gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(Input.mousePosition.x- 400, Input.mousePosition.y - 400);
    }
}
