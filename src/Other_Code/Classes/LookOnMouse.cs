/*
 * Turns the player's gun toward the on-screen cursor and uses the cursor image as a reload gauge.
 * The fill is the gun's timer over its fire interval, so 0.25 of 0.5 s shows half. It is white
 * while the current slot has ammo, and full and red when the slot is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class LookOnMouse : MonoBehaviour
{
    public FollowTheMouse mouse;
    private Player pl;

    void Start()
    {
        mouse = GetComponentInParent<Player>().levelController.mouse;
        if(transform.root.TryGetComponent<Player>(out Player pl))
        {
            this.pl = pl;
        }
    }
    void Update()
    {
        gameObject.transform.up = mouse.GetComponent<RectTransform>().anchoredPosition - transform.root.GetComponentInChildren<RectTransform>().anchoredPosition;
        if (pl.ammoCount[pl.currentNumberOf_anotherGun] > 0)
        {
            mouse.img.fillAmount = gameObject.GetComponent<Gun>().timerFor_RateOfFire / gameObject.GetComponent<Gun>().rateOfFire;
            mouse.img.color = Color.white;
        }
        else
        {
            mouse.img.fillAmount = 1;
            mouse.img.color = Color.red;
        }
    }
}
