/*
 * A pickup that reacts to the player entering its trigger. Gears are collected at once, while
 * other kinds play a prompt animation and wait for E while the player stays inside. The kind
 * decides the effect: a quest flag, a shield parented to the player, or GetAmmo_Or_New_Turret with
 * index 0 to 3. Leaving the trigger clears the stored player, so E works only in range.
 */
using UnityEngine;

public class TakebleItem : MonoBehaviour
{
    public enum forWhat{ quests, gear, shield, simpleAmmo, miniAmmo, shotGun_ammo, rockets }
    // simpleAmmo, miniAmmo, shotGun_ammo, rockets - ammo to turret
    public forWhat what;
    private Animator animator;

    private Player player;
    void Start()
    {
        animator = GetComponent<Animator>();
    }

    /// <summary>
    /// Only colliders carrying a Player component count, so enemies and projectiles passing through
    /// are ignored.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.TryGetComponent<Player>(out Player player1))
        { 
            if (what == forWhat.gear)// break atomaticly
            {
                player = player1;
                player1.GetGears();
                Destroy(gameObject);
                return;
            }
            player = player1;
            animator.SetTrigger("show the _E_");
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.TryGetComponent<Player>(out Player player1))
        {
            player = null;
        }
    }
    void Update()
    {
        // GetKey tests whether the key is held, so the item triggers on the first frame E is down
        // while the player is in range.
        if (Input.GetKey("e") && player!=null)
        {
            switch (what)
            {
                case (forWhat.quests):
                    {
                        player.hasQuestObject = true;
                        Destroy(gameObject);
                        break;
                    }
                // Gears never get here, since they are collected and destroyed as soon as the
                // player enters.
                case (forWhat.gear): break;

                case (forWhat.shield):
                    {
                        // The new shield's Start registers it with the Destructible found in its
                        // parents.
                        player.shield_obj = Instantiate(player.shield_prefab, player.transform);
                        Destroy(gameObject);
                        break;
                    }
                case (forWhat.simpleAmmo):
                    {
                        // The four ammo kinds pass 0 to 3, matching the order of the player's
                        // possibleGuns.
                        player.GetAmmo_Or_New_Turret(0);
                        Destroy(gameObject);
                        break;
                    }
                case (forWhat.miniAmmo):
                    {
                        player.GetAmmo_Or_New_Turret(1);
                        Destroy(gameObject);
                        break;
                    }
                case (forWhat.shotGun_ammo):
                    {
                        player.GetAmmo_Or_New_Turret(2);
                        Destroy(gameObject);
                        break;
                    }

                case (forWhat.rockets):
                    {
                        player.GetAmmo_Or_New_Turret(3);
                        Destroy(gameObject);
                        break;
                    }
            }
        }
    }
}
