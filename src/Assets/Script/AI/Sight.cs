/*
 * Sets i_See each frame according to where the boss's player lies relative to this object.
 */
using UnityEngine;

public class Sight : MonoBehaviour
{
    [HideInInspector]public AIForBoss2 AI;
    private Player player;

    public bool i_See;
    void Start()
    {
        AI = GetComponentInParent<AIForBoss2>();
        player = AI.player;
    }

    // Update is called once per frame
    void Update()
    {
        // The player is converted into this object's local space, so i_See is true only when both
        // local x and y are positive: (2, 3) gives true, (2, -1) gives false.
        if (transform.InverseTransformPoint(player.transform.position).x > 0&& transform.InverseTransformPoint(player.transform.position).y > 0)
            i_See = true;
        else i_See = false;
    }
}
