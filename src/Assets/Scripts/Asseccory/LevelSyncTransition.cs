/*
 * Scene singleton with an empty Start; its only effect is the Instance registration done in
 * MonoSingleton.Awake.
 */
using UnityEngine;

public class LevelSyncTransition : MonoSingleton<LevelSyncTransition>
{
    void Start()
    {
        
    }
}
