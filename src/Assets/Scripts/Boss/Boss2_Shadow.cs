using UnityEngine;

public class Boss2_Shadow : MonoBehaviour
{
    /// <summary>
    /// Assigned by BossTank2.BeAbovePlayer right after the shadow is spawned.
    /// </summary>
    [HideInInspector]
    public BossTank2 boss;
    public void DropTheBoss()
    {
        boss.Fell();
        Destroy(gameObject);
    }
}
