/*
 * Main gun of the second boss. It triggers turret animations on the parent Animator, and
 * BossGunFire fires three spread shots, one from each fire point in turn, reloadTime apart. Each
 * shot schedules the next through Invoke; the call that finds i at 3 resets it to 0 and ends the
 * chain.
 */
using UnityEngine;

public class GunBoss2 : MonoBehaviour
{
    /// <summary>
    /// Index of the next fire point, from 0 to 3; at 3 the volley ends.
    /// </summary>
    int i;
    public GameObject[] firePoints = new GameObject[3];

    public Projectile projectile;
    Transform firePoint;

    public float reloadTime;
    Animator animator;
    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponentInParent<Animator>();
    }

    public void TowerToForward()
    {
        animator.SetTrigger("Tower To Forward");
    }
    public void TowerToRight()
    {
        animator.SetTrigger("Tower To Right");
    }
    public void TowerToLeft()
    {
        animator.SetTrigger("Tower To Left");
    }
    public void TowerFromForward()
    {
        animator.SetTrigger("Tower From Forward");
    }
    public void TowerFromRight()
    {
        animator.SetTrigger("Tower From Right");
    }
    public void TowerFromLeft()
    {
        animator.SetTrigger("Tower From Left");
    }
    public void BossGunFire()
    {
        if (i < 3)
        {
            firePoint = firePoints[i].transform;
            // j runs from -0.5 to 0.5 in steps of 0.125; these are exact binary fractions, so each
            // shot spawns nine pellets.
            for (float j = -0.5f; j <= 0.5f; j += 0.125f) //Каждая пуля дробления смещается, чтобы потом менялся угол 
            {
                //Instantiate создает объект или префаб первым аргументом принимает объект, вторым точку создания, третьим - угол наклона
                Projectile newProjectile = Instantiate(projectile, firePoint.position, new Quaternion(0, 0, 0, 0));
                // At j = 0.5 a pellet is tilted about 26.6 degrees from the gun's up direction.
                newProjectile.transform.up = transform.up + transform.right * j;
                newProjectile.transform.localPosition += newProjectile.transform.right * j;
                newProjectile.rig.velocity = newProjectile.transform.up * newProjectile.velocity;
                newProjectile.parent = transform.root.gameObject;
                newProjectile.transform.SetParent(newProjectile.transform);


            }
            // Schedules the next shot of the volley after reloadTime.
            Reload();
            i++;
        }
        else
        {
            I_to_zero();
        }
    }
    void Reload()
    {
        Invoke("BossGunFire", reloadTime);
    }
    public void I_to_zero()
    {
        i = 0;
    }
}
