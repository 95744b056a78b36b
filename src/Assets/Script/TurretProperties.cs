/*
 * An asset that pairs a turret's Gun with its pickup item.
 */
using UnityEngine;

[CreateAssetMenu]
public class TurretProperties : ScriptableObject
{
    public Gun tower;
    public TakebleItem item;
}
