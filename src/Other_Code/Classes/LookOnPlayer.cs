/*
 * Aims an enemy turret. With no target yet, it locks onto the Player once the Player is in the box
 * in front of it (local x from -1 to 1, y from 0 to 1), alerts its AI, and from then on faces the
 * target. Each frame it casts a ray of stepLength from the fire point and fires when the first hit
 * is a Player.
 */
using UnityEngine;

public class LookOnPlayer : MonoBehaviour
{
    public Player RealPlayer;
    public Player target;
    public float stepLength;
    private Gun gun;
    public Sight sight;
    [HideInInspector]
    public AiForTanks ai;
    private float j = 0.15f;
    void Start()
    {
        gun = gameObject.GetComponent<Gun>();
        RealPlayer = FindObjectOfType<Player>();
    }
    void Update()
    {
        if (target == null
            && transform.InverseTransformPoint(RealPlayer.transform.position).y > 0
            && transform.InverseTransformPoint(RealPlayer.transform.position).y < 1
            && transform.InverseTransformPoint(RealPlayer.transform.position).x < 1
            && transform.InverseTransformPoint(RealPlayer.transform.position).x > -1)
        {
            // ai must be assigned before the Player enters that box, or this throws.
            ai.JoinTheButtle(RealPlayer);
            target = RealPlayer;
        }
        if (target != null)
        {
            transform.up = target.transform.position - transform.position;
        }
        RaycastHit2D hit = Physics2D.Raycast(gun.firePoint.transform.position, transform.up, stepLength);
        if(hit)
        {
            if(hit.transform.TryGetComponent<Player>(out Player pl))
            {
                // Sets gun.pl so rocket projectiles get the Player as their target.
                gun.pl = pl;
                gun.GunFire();
            }
        }
    }
}
