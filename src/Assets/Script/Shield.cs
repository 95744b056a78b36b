/*
 * Registers itself with the Destructible above it in Start so that hits can be redirected to it.
 * While generators are listed, the shield only plays its show animation when hit, each generator
 * learns of it through focusShield, and it is destroyed once its generator list is empty. Without
 * generators, damage comes off HP.
 */
using System.Collections.Generic;
using UnityEngine;

public class Shield : MonoBehaviour
{
    private SpriteRenderer spr;        // компонент
    public bool hasGenerator;
    public int HP;

    public List<ShieldGenerator> generator;

    private Animator animator;

    private void Start()
    {
        animator = gameObject.GetComponent<Animator>();
        GetComponentInParent<Destructible>().shield = this;
        if (generator != null && generator.Count > 0)
        {
            hasGenerator = true;
            foreach (var generator1 in generator)
            {
                generator1.focusShield.Add(this);
            }
        }
    }
    public void CheckTheGenerators()
    {
        if (generator.Count == 0 && hasGenerator)
        {
            Destroy(gameObject);
        }
        foreach(var generator1 in generator)
        {
            if (generator1 != null)
            {
                return;
            }
            Destroy(gameObject);
        }
    }
    public void SaveGOWithShield(int dmg)
    {
        if (hasGenerator)
        {
            ShowTheShield();
        }
        else
            MinusShieldHP(dmg);
    }
    /// <summary>
    /// HP 10 hit for 4 leaves 6 and shows the shield; a further hit for 6 reaches 0 and destroys
    /// it.
    /// </summary>
    public void MinusShieldHP(int a)
    {
        HP-= a;
        if (HP > 0)
        {
            ShowTheShield();
        }
        else Destroy(gameObject);
    }
   public void ShowTheShield()
    {
        animator.SetTrigger("ShowTheShield");
    }
}
