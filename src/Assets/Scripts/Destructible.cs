/*
 * Routes damage for a hit object while HP is positive. A set Shield absorbs the damage; otherwise
 * it goes to the first of Tank, TurretTower, ShieldGenerator or BossTank2 found on the hit object.
 * Enemy-tagged tanks also have their AI join the fight against agressor.
 */
using System.Collections.Generic;
using UnityEngine;

public class Destructible : MonoBehaviour
{
    public int HP;
    public int MaxHP;
    public GameObject Impact;
    public List<TakebleItem> drop;
    public Shield shield;
    [HideInInspector]
    public LevelController lc;
    public Player agressor;

    /// <summary>
    /// go is the object that was hit. HP is only checked here and never lowered, so the component
    /// on go keeps its own health.
    /// </summary>
    public void TakeDamage(int dmg, GameObject go)
    {
        if(HP > 0)
        {
            if (shield != null)
            {
                shield.SaveGOWithShield(dmg);
                // With a shield the tank takes no damage, but an enemy-tagged tank still reacts to
                // agressor.
                if (go.TryGetComponent<Tank>(out Tank t) && go.tag == "enemy")
                {
                    t.gameObject.GetComponent<AiForTanks>().JoinTheButtle(agressor);
                }
            }
            else
            {
                if (go.TryGetComponent<Tank>(out Tank tankHit))
                {
                    tankHit.TakeDamage(dmg);
                    if (tankHit.gameObject.TryGetComponent<AiForTanks>(out AiForTanks ai_for_tanks) && go.tag == "enemy")
                    {
                        ai_for_tanks.JoinTheButtle(agressor);
                    }
                }
                else if (go.TryGetComponent<TurretTower>(out TurretTower tower))
                {
                    tower.TakeDamage(dmg);
                }
                else if(go.TryGetComponent<ShieldGenerator>(out ShieldGenerator generator))
                {
                    generator.TakeDamage(dmg);
                }
                else if (go.TryGetComponent<BossTank2>(out BossTank2 big_tank))
                {
                    big_tank.TakeDamage(dmg);
                }
            }

        }
    }
}
