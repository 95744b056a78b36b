/*
 * Opening removes the collider so the door no longer blocks, plays the opening animation and sets
 * isOpened, which LevelController checks.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
    public Collider2D col;
    public bool isOpened;
    private Animator animator;
    void Start()
    {
        col = GetComponent<Collider2D>();
        animator = GetComponent<Animator>();
    }
    public void OpenTheDoors()
    {
        Destroy(col);
        animator.SetTrigger("Opening");
        isOpened = true;
    }
}
