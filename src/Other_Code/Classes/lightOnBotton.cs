/*
 * Swaps the renderer's sprite to spr; ButtonOnGround calls this on its first press.
 */
using UnityEngine;

public class lightOnBotton : MonoBehaviour
{
    public SpriteRenderer spriteRend;
    public Sprite spr;
    public void ChangeSpr()
    {
        spriteRend.sprite = spr;
    }
}
