/*
 * A stationary Destructible whose health bar stays hidden until the first hit and is then
 * recoloured by side as it drains. At 0 HP it spawns an impact and each drop item, counts a kill
 * unless tagged "Player", and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class TurretTower : Destructible
{
    public TurretProperties turretProperties;

    public Image HP_Progressbar;

    private Player player;

    private bool dropWas;
    void Start()
    {
        if (transform.root.tag == "enemy")
        {
            HP_Progressbar.color = new Color(HP_Progressbar.fillAmount, 1 - HP_Progressbar.fillAmount, 0);
            lc = FindObjectOfType<LevelController>();
        }
        else
            HP_Progressbar.color = new Color(1 - HP_Progressbar.fillAmount, HP_Progressbar.fillAmount, 0);
        HP_Progressbar.enabled = false;

        player = FindObjectOfType<Player>();
    }
    
    public void TakeDamage(int dmg)
    {
        HP -= dmg;
        HP_Progressbar.enabled = true;
        // Float division: 20 of 80 HP gives a fill of 0.25. Enemy bars then become (0.25, 0.75, 0)
        // and other bars (0.75, 0.25, 0).
        HP_Progressbar.fillAmount = (HP * 1.0f) / (MaxHP * 1.0f);
        if (transform.root.tag == "enemy")
        {
            HP_Progressbar.color = new Color(HP_Progressbar.fillAmount, 1 - HP_Progressbar.fillAmount, 0);
        }
        else
            HP_Progressbar.color = new Color(1 - HP_Progressbar.fillAmount, HP_Progressbar.fillAmount, 0);
        if (HP <= 0)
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
    }
}
