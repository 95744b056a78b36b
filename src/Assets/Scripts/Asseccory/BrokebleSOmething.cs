/*
 * On the first trigger contact, swaps the sprite to second, spawns the optional impact at this
 * position and removes the collider, so it reacts only once.
 */
using UnityEngine;

public class BrokebleSOmething : MonoBehaviour
{
    public Sprite second;
    public ImpactWOdmg impact;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        GetComponent<SpriteRenderer>().sprite = second;
        if (impact!=null)
        {
            Instantiate(impact, gameObject.transform.position, Quaternion.identity);
        }
        Destroy(GetComponent<Collider2D>());
    }
}
