/*
 * Moves a fired shot, destroys it after lifeTime seconds and, on trigger contact, damages any
 * Destructible hit, spawns an impact effect and destroys itself. Rockets are steered every frame:
 * a rocket fired by the player copies the facing of the player's LookOnMouse child, and any other
 * rocket turns toward its target. Contacts with the parent object and with other projectiles are
 * ignored.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    public float velocity; // скорость
    [HideInInspector]public GameObject target;
    public Rigidbody2D rig;
    public GameObject parent; // чтобы патроны не убивали своего "родителя"
    public float lifeTime; // время жизни
    private float timer_lifeTime; // временя жизни в игре
    public int dmg; // урон
    public bool isRocket; // проверка: ракета ли это?
    private bool parentItsPlayer;// папка игрок?

    public ImpactWOdmg Impact;
    void Start()
    {
        rig = GetComponent<Rigidbody2D>();
        if (isRocket)
        {
            // parent must already be set when Start runs, because rockets read it here.
            if (parent.TryGetComponent<Player>(out Player player))
            {
                target = parent.GetComponentInChildren<LookOnMouse>().gameObject;
                parentItsPlayer = true;
            }
            else
                parentItsPlayer = false;//парень бот
        }

    }

    void LateUpdate()
    {
        // Time accumulates across frames: with lifeTime 2, the shot is destroyed on the first
        // frame its total exceeds 2 seconds.
        timer_lifeTime += Time.deltaTime;
        if (timer_lifeTime > lifeTime)
        {
            Destroy(gameObject);
        }
        if (isRocket)
        {
            if (!parentItsPlayer)
            {
                // For a rocket not fired by the player, target is never set in this class and must
                // be assigned by whoever spawns it.
                transform.up = target.transform.position - transform.position;
                rig.velocity = transform.up * velocity;
            }
            else
            {
                transform.up = target.transform.up;
                rig.velocity = transform.up * velocity;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject == parent)
            return;

        if (collision.gameObject.TryGetComponent<Projectile>(out Projectile projectile_press_F_to_no_pain))
            return;
        if (collision.gameObject.TryGetComponent<Destructible> (out Destructible destructible))
        {
            if(destructible!=null)
            destructible.TakeDamage(dmg, collision.gameObject);
        }
        if (Impact != null)
        {
            ImpactWOdmg Impact1 = Instantiate(Impact, transform.position, Quaternion.identity);// как в dmgzone
            Impact1.transform.SetParent(Impact1.transform);
        }
        Destroy(gameObject);
    }

}
