/*
 * A Destructible tank body used for the player and for enemies. The four direction methods snap
 * its facing to an axis, set Rigidbody2D velocity and raise the Animator flag "isGoing", which
 * StopGo clears. The health bar colour depends on the root's "enemy" tag, and only enemies look up
 * the LevelController used for kills. When a Player is on the same object, the bar starts visible,
 * the HP label follows damage, and death is handed to Player.toDestroy instead of destroying the
 * tank.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tank : Destructible
{
    private Rigidbody2D rig;
    public float speed;
    private Animator animator;

    public Image HP_Progressbar;
    public Player player;
    private void Start()
    {
        animator = GetComponent<Animator>();
        rig = GetComponent<Rigidbody2D>();

        if (transform.root.tag=="enemy")
        {
            HP_Progressbar.color = new Color(HP_Progressbar.fillAmount, 1 - HP_Progressbar.fillAmount, 0);
            lc = FindObjectOfType<LevelController>();
        }
        else
            HP_Progressbar.color = new Color(1 - HP_Progressbar.fillAmount, HP_Progressbar.fillAmount, 0);
        HP_Progressbar.enabled =  false;

        // TryGetComponent leaves player null on enemies, and TakeDamage relies on that to choose
        // the death path.
        if(TryGetComponent<Player>(out player))
        {
            HP_Progressbar.enabled = true;
            player.ChangeText(HP, MaxHP);
        }
            

    }

    public void Up()
    {
         transform.up = new Vector3(0, 1, 0);
         // The unit axis is scaled by speed: with speed 3, Up gives a velocity of (0, 3).
         rig.velocity = transform.up * speed;
        animator.SetBool("isGoing", true);
    }

    public void Right()
    {
         transform.up = new Vector3(1, 0, 0);
         rig.velocity = transform.up * speed;
        animator.SetBool("isGoing", true);
    }

    public void Down()
    {
        transform.up = new Vector3( 0,-1, 0);
         rig.velocity = transform.up * speed;
        animator.SetBool("isGoing", true);
    }

    public void Left()
    {
         transform.up = new Vector3(-1, 0, 0);
         rig.velocity = transform.up * speed;
        animator.SetBool("isGoing", true);
    }
    public void TakeDamage(int dmg)
    {
        HP -= dmg;
        HP_Progressbar.enabled = true;
        // For example, 45 of 60 HP gives a fill of 0.75. Enemy bars then turn (0.75, 0.25, 0) and
        // other bars (0.25, 0.75, 0).
        HP_Progressbar.fillAmount = (HP*1.0f) / (MaxHP*1.0f);
        if (transform.root.tag == "enemy")
        {
            HP_Progressbar.color = new Color(HP_Progressbar.fillAmount, 1 - HP_Progressbar.fillAmount, 0);
        }
        else    
            HP_Progressbar.color = new Color(1 - HP_Progressbar.fillAmount, HP_Progressbar.fillAmount, 0);

        if (HP <= 0)
        {
            if (player == null)
            {
                GameObject impact = Instantiate(Impact, transform.position, Quaternion.identity);
                impact.transform.SetParent(impact.transform);

                if (drop != null)
                    foreach (TakebleItem takebleItem in drop)
                    {
                        Instantiate(takebleItem, transform.position, Quaternion.identity);
                    }
                if (gameObject.tag != "Player")
                {
                    lc.kills++;
                }
                Destroy(gameObject);
            }
            else
                player.toDestroy();
        }
        if (player != null)
            player.ChangeText(HP, MaxHP);
    }
    public void StopGo()
    {
        rig.velocity = transform.up * 0;
        animator.SetBool("isGoing", false);
    }

}
