/*
 * A Destructible that keeps shields alive. Damage shows and recolours its hidden health bar. At 0
 * HP it spawns an impact and its drops, removes itself from every shield in focusShield so each
 * can check whether it should disappear, counts a kill and destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShieldGenerator : Destructible
{
    public Image HP_Progressbar;

    public List<Shield> focusShield;

    private void Start()
    {
        // The colour comes from the fill: 0.25 gives (0.25, 0.75, 0), so the bar is red when full
        // and green when empty.
        HP_Progressbar.color = new Color(HP_Progressbar.fillAmount, 1 - HP_Progressbar.fillAmount, 0);
        HP_Progressbar.enabled = false;
        lc = FindObjectOfType<LevelController>();
    }
    public void TakeDamage(int dmg)
    {
        HP -= dmg;
        HP_Progressbar.enabled = true;
        // Float division keeps the fraction: HP 30 of 40 gives 0.75 rather than integer 0.
        HP_Progressbar.fillAmount = (HP * 1.0f) / (MaxHP * 1.0f);
        HP_Progressbar.color = new Color(HP_Progressbar.fillAmount, 1 - HP_Progressbar.fillAmount, 0);

        if (HP <= 0)
        {
            GameObject impact = Instantiate(Impact, transform.position, Quaternion.identity);
            impact.transform.SetParent(impact.transform);

            
            if (drop != null)
                foreach (TakebleItem takebleItem in drop)
                {
                    Instantiate(takebleItem, transform.position, Quaternion.identity);
                }

            if (focusShield != null)
            {
                foreach (Shield shield in focusShield)
                {
                    shield.generator.Remove(this);
                    shield.CheckTheGenerators();
                }
            }
            if (gameObject.tag != "Player")
            {
                lc.kills++;
            }
            Destroy(gameObject);
        }
    }
}
