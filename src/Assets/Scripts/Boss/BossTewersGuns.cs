/*
 * Boss turret gun that runs only once the boss AI's was_first_Action is set. While its Sight
 * reports seeing, it aims at target and casts a ray of stepLength along its barrel, firing when
 * the ray hits a collider whose root has a Player. A timer limits the rate: it climbs to
 * rateOfFire, and each shot resets it to 0. Use loads the sprite, projectile, rate and number from
 * GunProperties. GunFire spawns a pellet spread, a rocket given the player as its target, or a
 * single straight bullet, and can swap in a firing sprite for half the reload time.
 */
using UnityEngine;

public class BossTewersGuns : MonoBehaviour
{
    public Player target;
    public float stepLength;
    /// <summary>
    /// Start sets this to this same component.
    /// </summary>
    BossTewersGuns gun;
    public Sight sight;
    Sprite sprite;
    Projectile projectile;
    public Transform firePoint;
    public SpriteRenderer spriteRenderer;
    public float rateOfFire;
    /// <summary>
    /// A shot is allowed once this reaches rateOfFire.
    /// </summary>
    public float timerFor_RateOfFire;
    public GunProperties gunProperties;
    public int NUM_OF_GUN;
    [HideInInspector]
    public bool forPlayer = false;
    [HideInInspector]
    public Player pl = null;

    // Start is called before the first frame update
    void Start()
    {
        // Use must run first, because sprite comes from GunProperties.
        Use();
        spriteRenderer.sprite = sprite;
        gun = gameObject.GetComponent<BossTewersGuns>();
    }

    // Update is called once per frame
    void Update()
    {


        if (sight.AI.was_first_Action)
        {

            if (sight.i_See)
            {
                if (target != null)
                {
                    // Turns the barrel, transform.up, toward the target in 2D.
                    gameObject.transform.up = target.transform.position - transform.position;
                }
                // The ray starts at firePoint and runs along the barrel; a hit counts only if the
                // collider's root object has a Player.
                RaycastHit2D hit = Physics2D.Raycast(gun.firePoint.transform.position, transform.up, stepLength); // Определяем точку.
                Transform hitRoot = hit.collider != null ? hit.collider.transform.root : null;
                var player = hitRoot != null ? hitRoot.GetComponent<Player>() : null;
                if (player != null)
                {
                    // Stores the hit player so a rocket shot can take it as its target.
                    gun.pl = player;
                    gun.GunFire();
                }
            }
            // The timer is clamped at rateOfFire so it stops growing between shots.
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
    public void Use()
    {
        sprite = gunProperties.m_sprite[0];
        projectile = gunProperties.m_projectile;
        rateOfFire = gunProperties.m_rateOfFire;
        NUM_OF_GUN = gunProperties.number;
    }
    public void GunFire()
    {
        // Example: with rateOfFire 0.5, any GunFire call within 0.5 seconds of the last shot
        // returns here without firing.
        if (timerFor_RateOfFire < rateOfFire) return;

        if (pl && forPlayer)
            pl.ammoCount[pl.currentNumberOf_anotherGun]--;

        // Произведен выстрел по типу ОРУДИЯ
        if (gunProperties.is_Gun_ShotGun == true) //Иницилизация дробления
        {
            // Each pellet is tilted by right * j and shifted sideways by j, with j running from
            // -0.33 to 0.33 in steps of 0.11.
            for (float j = -0.33f; j <= 0.33f; j += 0.11f) //Каждая пуля дробления смещается, чтобы потом менялся угол 
            {
                //Instantiate создает объект или префаб первым аргументом принимает объект, вторым точку создания, третьим - угол наклона
                Projectile newProjectile = Instantiate(projectile, firePoint.position, new Quaternion(0, 0, 0, 0));
                // With j = 0.33 the pellet points about 18 degrees off the barrel, since up and
                // right are unit vectors.
                newProjectile.transform.up = transform.up + transform.right * j;
                newProjectile.transform.localPosition += newProjectile.transform.right * j;
                newProjectile.rig.velocity = newProjectile.transform.up * newProjectile.velocity;
                // Records the boss root as the shooter of this projectile.
                newProjectile.parent = transform.root.gameObject;
                newProjectile.transform.SetParent(newProjectile.transform);

            }
        }
        else
        {
            if (projectile.isRocket) // Проверим - эта ракета или пулька? если ракета - положем ссылку.
            {
                Projectile newProjectile = Instantiate(projectile, firePoint.position, new Quaternion(0, 0, 0, 0));
                newProjectile.transform.up = transform.up;
                newProjectile.parent = transform.root.gameObject;
                newProjectile.transform.SetParent(newProjectile.transform);
                // Relies on pl having been set by Update before GunFire was called.
                newProjectile.target = pl.gameObject;

            }
            else //иаче -  обычная РЕГУЛЯРНАЯ пуля
            {
                Projectile newProjectile = Instantiate(projectile, firePoint.position, new Quaternion(0, 0, 0, 0));
                newProjectile.transform.up = transform.up;
                newProjectile.rig.velocity = newProjectile.transform.up * newProjectile.velocity;
                newProjectile.parent = transform.root.gameObject;
                newProjectile.transform.SetParent(newProjectile.transform);
            }
        }

        if (gunProperties.change_Sprite_on_fire == true)
        {
            spriteRenderer.sprite = gunProperties.m_sprite[1];
            // The normal sprite comes back after half the rate-of-fire interval.
            Invoke("ChangeSpriteAfterShot", rateOfFire / 2);
        }
        timerFor_RateOfFire = 0;
    }
    public void ChangeSpriteAfterShot()
    {
        spriteRenderer.sprite = sprite;
    }
}
