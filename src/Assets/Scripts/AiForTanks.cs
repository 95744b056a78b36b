/*
 * Drives an enemy tank between patrolling two points, pausing at each end, and fighting a player.
 * Start caches the Tank body and the child LookOnPlayer, then orders the two points so points[0]
 * has the smaller x. Each frame, Update in the patrol state calls Patrolling, which drives toward
 * the current point; on passing it, the tank stops, sleeps for time_of_sleep seconds and retargets
 * the other point. After JoinTheButtle switches to fight, Update keeps driving in a cardinal
 * direction that Fight recomputes once per second from the player's position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AiForTanks : MonoBehaviour
{

    /// <summary>
    /// Must hold at least two entries; only points[0] and points[1] are read.
    /// </summary>
    public List<PatrolPoints> points;
    /// <summary>
    /// Compared by reference against points[0] and points[1], so it must always be one of those two
    /// objects.
    /// </summary>
    private PatrolPoints point_now;
    public tipe_of_patrol patrolTipe;
    public behavior behaviorNow = behavior.patrol;
    private Gun gun;
    private Tank body;
    private LookOnPlayer look;
    /// <summary>
    /// Seconds spent in sleep after reaching a point, before StandUp resumes patrol.
    /// </summary>
    public float time_of_sleep;
    private Player player;
    /// <summary>
    /// Seconds accumulated toward the next Fight call; only advances in the fight state.
    /// </summary>
    float go_Time = 0f;
    /// <summary>
    /// Starts as up, its default value, until Fight first assigns it.
    /// </summary>
    directions direction;
    // Start is called before the first frame update
    void Start()
    {
        gun = GetComponentInChildren<Gun>();
        body = GetComponent<Tank>();
        point_now = points[0];
        look = GetComponentInChildren<LookOnPlayer>();
        // Gives the child LookOnPlayer a reference back to this AI.
        look.ai = this;
        // Swaps the points so points[0] lies to the left. Horizontal patrol depends on this,
        // because it drives Right toward points[1] and Left toward points[0].
        if (points[0].transform.position.x > points[1].transform.position.x)
        {
            point_now = points[1];
            points[1] = points[0];
            points[0] = point_now;
        }
    }
    /// <summary>
    /// Fight reads player, and Update calls Fight only in the fight state, so the player is stored
    /// together with the state change.
    /// </summary>
    public void JoinTheButtle(Player pla)
    {
        behaviorNow = behavior.fight;
        look.target = pla;
        player = pla;
    }
    public void Patrolling()
    {
        if (patrolTipe == tipe_of_patrol.horizontal)
        {
            // Arrival counts only once x has passed the point, so the tank can overshoot by up to
            // one frame of movement.
            if (point_now == points[1])
            {

                body.Right();
                if (transform.position.x > points[1].transform.position.x)
                {
                    body.StopGo();
                    // StandUp only resumes patrol if the state is still sleep, so a JoinTheButtle
                    // during the pause is not undone.
                    Invoke("StandUp", time_of_sleep);
                    behaviorNow = behavior.sleep;
                    // The target is switched now, so that after waking the tank heads back the
                    // other way.
                    point_now = points[0];
                }
            }
            else if (point_now == points[0])
            {
                body.Left();
                if (transform.position.x < points[0].transform.position.x)
                {
                    body.StopGo();
                    Invoke("StandUp", time_of_sleep);
                    behaviorNow = behavior.sleep;
                    point_now = points[1];
                }
            }
        }
        else
        {
            // Vertical patrol drives Up toward points[1] and Down toward points[0], comparing y
            // instead of x.
            if (point_now == points[1])
            {

                body.Up();
                if (transform.position.y > points[1].transform.position.y)
                {
                    body.StopGo();
                    Invoke("StandUp", time_of_sleep);
                    behaviorNow = behavior.sleep;
                    point_now = points[0];
                }
            }
            else if (point_now == points[0])
            {
                body.Down();
                if (transform.position.y < points[0].transform.position.y)
                {
                    body.StopGo();
                    Invoke("StandUp", time_of_sleep);
                    behaviorNow = behavior.sleep;
                    point_now = points[1];
                }
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        // The first direction choice comes one second after fighting starts; until then direction
        // keeps its previous value.
        if (behaviorNow == behavior.fight)
        {
            UpdateTimer();
        }
        switch (behaviorNow)
        {
            case behavior.patrol: Patrolling(); break;
            case behavior.fight:
                // The chosen body movement is reapplied every frame while fighting.
                switch (direction)
                {
                    case (directions.up):
                        body.Up();
                        break;
                    case (directions.right):
                        body.Right();
                        break;
                    case (directions.left):
                        body.Left();
                        break;
                    case (directions.down):
                        body.Down();
                        break;
                }
                break;
            // The body was stopped with StopGo and stays idle until the invoked StandUp.
            case behavior.sleep:
                break;
        }

    }
    void UpdateTimer()
    {
        go_Time += Time.deltaTime;
        // At 60 fps about 60 frames pass between Fight calls; resetting to 0 drops any overshoot
        // past one second.
        if (go_Time >= 1)
        {
            Fight();
            go_Time = 0;
        }
    }
    public void StandUp()
    {
        if (behaviorNow == behavior.sleep)
            behaviorNow = behavior.patrol;
    }
    /// <summary>
    /// Chooses the cardinal direction along the larger axis of the player's offset.
    /// </summary>
    public void Fight()
    {
        // Resets rotation to world up first, so the local offsets below line up with world axes.
        transform.up = new Vector2(0, 1);
        // Example: offset (3, -5) has x >= 0 but 3 > 5 is false and y < 0, so down. Offset (-4, 2)
        // gives left because 4 > 2. When |x| equals |y|, up or down wins.
        if (transform.InverseTransformPoint(player.transform.position).x >= 0)
        {
            if (transform.InverseTransformPoint(player.transform.position).x > Math.Abs(transform.InverseTransformPoint(player.transform.position).y))
            {
                direction = directions.right;
            }
            else if (transform.InverseTransformPoint(player.transform.position).y >= 0)
            {
                direction = directions.up;
            }
            else if (transform.InverseTransformPoint(player.transform.position).y < 0)
                direction = directions.down;
        }
        else
        {
            if (Math.Abs(transform.InverseTransformPoint(player.transform.position).x) > Math.Abs(transform.InverseTransformPoint(player.transform.position).y))
            {
                direction = directions.left;
            }
            else if (transform.InverseTransformPoint(player.transform.position).y >= 0)
            {
                direction = directions.up;
            }
            else if (transform.InverseTransformPoint(player.transform.position).y < 0)
                direction = directions.down;
        }
    }
    /// <summary>
    /// Chooses the axis, x or y, that Patrolling moves along and compares.
    /// </summary>
    public enum tipe_of_patrol
    {
        horizontal,
        vertical
    }
    public enum behavior
    {
        fight,
        patrol,
        sleep
    }
    /// <summary>
    /// Fight stores the heading here and Update applies it.
    /// </summary>
    enum directions
    {
        up,
        right,
        left,
        down
    }
}
