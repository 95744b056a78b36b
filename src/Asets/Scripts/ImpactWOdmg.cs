using UnityEngine;

public class ImpactWOdmg : MonoBehaviour
{
    public void DestroyGO()
    {
        Destroy(this.gameObject);
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        Collider2D collider = other;
        if(collider.gameObject.TryGetComponent<Destructible>(out Destructible dest))
        {
            dest.TakeDamage(50, collider.gameObject);
        }
    }
}
