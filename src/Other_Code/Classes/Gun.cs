/*
 * Weapon set up from a GunProperties object. Use copies its sprite, projectile, fire interval and
 * gun number, and Start applies the sprite and detects whether a Player is the root. Update fills
 * a reload timer up to rateOfFire. GunFire shoots only when that timer is full: it spawns one of
 * three projectile patterns, can flash a firing sprite, then resets the timer. Player guns spend
 * ammo from the Player's current slot and mark that slot loaded.
 */
using UnityEngine;
public class Gun : MonoBehaviour
{
    private Sprite sprite;
    private Projectile projectile;
    public Transform firePoint;
    public SpriteRenderer spriteRenderer;
    public float rateOfFire;
    public float timerFor_RateOfFire;
    public GunProperties gunProperties;
    public int NUM_OF_GUN;
    [HideInInspector]
    public bool forPlayer;
    [HideInInspector]
    public Player pl;
    /// <summary>
    /// Start calls this first, because the sprite and projectile fields are empty until it runs.
    /// </summary>
    public void Use()
    {
        sprite = gunProperties.m_sprite[0];
        projectile = gunProperties.m_projectile;
        rateOfFire = gunProperties.m_rateOfFire;
        NUM_OF_GUN = gunProperties.number;
    }
    void Start()
    {
        Use();
        spriteRenderer.sprite = sprite;
        if(transform.root.TryGetComponent<Player>(out Player Player_script)) 
        {
            forPlayer = true;
            pl = Player_script;
        }
    }
    void Update()
    {
        // For a player gun with ammo, the timer caps at rateOfFire and the current slot is flagged
        // loaded. Otherwise the timer still fills, so enemy guns reload the same way and an empty
        // player gun never sets the flag.
        if(forPlayer && pl.ammoCount[pl.currentNumberOf_anotherGun] > 0)
        {
            if(timerFor_RateOfFire < rateOfFire)
            {
                timerFor_RateOfFire += Time.deltaTime;
                
            }
            else
            {
                timerFor_RateOfFire = rateOfFire;
                pl.gun_is_loaded[pl.currentNumberOf_anotherGun] = true;
            }
        }
        else
        {
            if (timerFor_RateOfFire < rateOfFire)
            {
                timerFor_RateOfFire += Time.deltaTime;
            }
            else
            {
                timerFor_RateOfFire = rateOfFire;
            }
        }
    }
    public void GunFire()
    {
        if (timerFor_RateOfFire >= rateOfFire)
        {
            // LookOnPlayer also sets pl on enemy guns, so forPlayer keeps enemy shots from
            // spending the player's ammo.
            if (pl && forPlayer)
            {
                pl.ammoCount[pl.currentNumberOf_anotherGun]--;
            }
            if (gunProperties.is_Gun_ShotGun)
            {
                // angle starts at -0.33 and steps by 0.11. Each pellet's direction is tilted by
                // that fraction of the gun's right vector and shifted sideways by the same amount,
                // fanning the shot.
                for (float angle = -0.33f; angle <= 0.33f; angle += 0.11f)
                {
                    Projectile proj = Instantiate(projectile, firePoint.position, new Quaternion(0, 0, 0, 0));
                    proj.transform.up = transform.up + transform.right * angle;
                    proj.transform.localPosition += proj.transform.right*angle;
                    proj.rig.velocity = proj.transform.up * proj.velocity;
                    proj.parent = transform.root.gameObject;
                    proj.transform.SetParent(proj.transform);
                }
            }
            else if (projectile.isRocket)
            {
                Projectile proj = Instantiate(projectile, firePoint.position, new Quaternion(0, 0, 0, 0));
                proj.transform.up = transform.up;
                proj.parent = transform.root.gameObject;
                proj.transform.SetParent(proj.transform);
                // Rockets get no velocity here, only the object of pl as their target, so pl must
                // be set when a rocket gun fires.
                proj.target = pl.gameObject;
            }
            else
            {
                Projectile proj = Instantiate(projectile, firePoint.position, new Quaternion(0, 0, 0, 0));
                proj.transform.up = transform.up;
                proj.rig.velocity = proj.transform.up * proj.velocity;
                proj.parent = transform.root.gameObject;
                proj.transform.SetParent(proj.transform);
            }
            if (gunProperties.change_Sprite_on_fire)
            {
                spriteRenderer.sprite = gunProperties.m_sprite[1];
                // Shows the firing sprite for half the fire interval; for example, with rateOfFire
                // 1 the normal sprite returns after 0.5 s.
                Invoke("ChangeSpriteAfterShot", rateOfFire/2);
            }
            timerFor_RateOfFire = 0;
        }
        

    }
    public void ChangeSpriteAfterShot()
    {
        spriteRenderer.sprite = sprite;
    }
}
