/*
 * Effect object that deals a fixed 50 damage, through Destructible, to anything with that
 * component entering its trigger. DestroyGO removes the effect.
 */
using UnityEngine;

public class ImpactWOdmg : MonoBehaviour
{
    public void DestroyGO()
    {
        Destroy(this.gameObject);
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.TryGetComponent<Destructible>(out Destructible dest))
        {
            dest.TakeDamage(50, other.gameObject);
        }
    }
}
