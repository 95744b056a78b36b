using UnityEngine;
[CreateAssetMenu]
public class GunProperties : ScriptableObject
{
    public Sprite[] m_sprite = new Sprite[2];
    public Projectile m_projectile;
    public bool change_Sprite_on_fire;
    public bool is_Gun_ShotGun;
    public float m_rateOfFire;
    public int number;
}
