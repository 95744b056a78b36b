/*
 * Acts as a trigger for 0.1 seconds, hitting each Destructible that enters with 1000000 damage,
 * and then becomes a solid collider.
 */
using UnityEngine;

public class BrokeBrigeNewCollider : MonoBehaviour
{
    
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.TryGetComponent<Destructible>(out Destructible dest))
        {
            dest.TakeDamage(1000000, collision.gameObject);
        }
    }
    private void Start()
    {
        // Destructibles entering during this short window take the damage before the collider
        // starts to block.
        Invoke("BecomeNonTrigger", 0.1f);
    }
    public void BecomeNonTrigger()
    {
        GetComponent<Collider2D>().isTrigger = false;
    }
}
