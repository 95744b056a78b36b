/*
 * Switches the bridge to its broken state: BrokeTheBrige changes this object's sprite to new_Map,
 * destroys every listed part and activates the prepared broken bridge.
 */
using System.Collections.Generic;
using UnityEngine;

public class BrokeBrige : MonoBehaviour
{
    
    public GameObject brokenBrige;
    public List<GameObject> parts_of_brige;
    public Sprite new_Map;
    SpriteRenderer spr;
    void Start()
    {
        spr = GetComponent<SpriteRenderer>();
    }
    public void BrokeTheBrige()
    {
        // spr is assigned in Start, so this needs Start to have run first.
        spr.sprite = new_Map;
        foreach (GameObject item in parts_of_brige)
        {
            Destroy(item);
        }
        brokenBrige.SetActive(true);

    }
}
