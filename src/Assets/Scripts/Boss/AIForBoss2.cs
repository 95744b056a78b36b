/*
 * Decision loop for the second boss. While was_first_Action is true, each Update either chooses an
 * action from the player's position relative to the boss, or carries out the chosen one. Moves go
 * through DoMove in a move period and actions through DoAttack in an attack period. Carrying one
 * out clears ready_to_Actions, and BossTank2 reports completion through EndAction or EndMove,
 * which flip the period and clear the choice so the next frame chooses again. run_timer and
 * jump_timer gate the run and jump choices, and BossTank2.Jump clears was_first_Action, pausing
 * the loop until it is set again.
 */
using System;
using UnityEngine;

public class AIForBoss2 : MonoBehaviour
{
    BossTank2 body;
    [HideInInspector]
    public bool was_first_Action = false;
    [HideInInspector]
    public bool onBattle = false;
    
    public float atack_time = 0;
    public float sleep_time = 0;
    /// <summary>
    /// True routes execution to DoAttack and false to DoMove; each EndAction or EndMove flips it.
    /// </summary>
    public bool now_period_of_atack = true;
    /// <summary>
    /// False while BossTank2 carries out a command; nothing is chosen or executed until EndAction
    /// or EndMove sets it back.
    /// </summary>
    public bool ready_to_Actions = true;
    /// <summary>
    /// Run becomes allowed once run_timer exceeds this; Start presets run_timer to it, so run is
    /// available right after the first tick.
    /// </summary>
    public float Can_run_after;
    float run_timer;
    /// <summary>
    /// Jump becomes allowed once jump_timer exceeds this; jump_timer starts at 0, so the first
    /// timed jump needs this many seconds.
    /// </summary>
    public float Can_jump_after;
    float jump_timer;
    public Player player;
    Vector2 f_jump_to;
    public GunBoss2 gun;
    /// <summary>
    /// Kept between choices; EllectAction does not overwrite it on every path.
    /// </summary>
    private BossActions nowAction;
    /// <summary>
    /// Also kept between choices; the alignment branches can change nowAction without changing it.
    /// </summary>
    private BossDirections nowDirection = BossDirections.NULL;
    enum BossActions
    {
        NULL,
        shotForw,
        shotLeft,
        shotRight,
        run,
        jump,
        jump_withOut_timer,
        go
    }
    enum BossDirections
    {
        NULL,
        forward,
        right,
        left,
        back
    }
    /// <summary>
    /// False means the next ready frame calls EllectAction; true means it executes the stored
    /// choice.
    /// </summary>
    bool elected_action = false;
    // Start is called before the first frame update
    void Start()
    {
        body = gameObject.GetComponent<BossTank2>();
        run_timer = Can_run_after;
        jump_timer = 0;
        body.gun = gun;
    }
    /// <summary>
    /// Opens the fight with the body's jump to its first target.
    /// </summary>
    public void ToBattle()
    {
        body.FirstDjump();
    }
    public void WasFirstAction()
    {
        was_first_Action = true;
    }
    /// <summary>
    /// Same effect as EndMove; both are called from BossTank2 when a commanded motion ends.
    /// </summary>
    public void EndAction()
    {
        ChangeTypeOfAction();
        elected_action = false;
        ready_to_Actions = true;
    }
    public void EndMove()
    {
        ChangeTypeOfAction();
        elected_action = false;
        ready_to_Actions = true;
    }
    public void ChangeTypeOfAction()
    {
        now_period_of_atack = !now_period_of_atack;
    }
    // Update is called once per frame
    void Update()
    {
        if (was_first_Action)
        {
            UpdateTimers();
            // In the move period DoMove reads only nowDirection, so a chosen shot or jump is
            // carried out only in an attack period.
            if (now_period_of_atack == false && ready_to_Actions)
            {
                if (elected_action == false)
                {
                    EllectAction();
                }
                else
                {
                    DoMove();//go 
                }
            }
            else if (now_period_of_atack == true && ready_to_Actions)
            {
                if (elected_action == false)
                {
                    EllectAction();
                }
                else
                {
                    DoAttack();//battle
                }
            }
        }
    }
    void UpdateTimers()
    {
        run_timer += Time.deltaTime;
        jump_timer += Time.deltaTime;
    }
    /// <summary>
    /// Chooses nowAction and nowDirection from the player's offset in the boss's local frame, where
    /// forward is transform.up. The offset is checked for far range first, then for the diagonal or
    /// side region, then jump readiness, and last for alignment on one axis. Later checks overwrite
    /// earlier ones.
    /// </summary>
    public void EllectAction()
    {
        // Beyond 9 units on either axis, the boss jumps toward the player, ignoring jump_timer.
        if (Math.Abs(transform.InverseTransformPoint(player.transform.position).y) > 9
            || Math.Abs(transform.InverseTransformPoint(player.transform.position).x) > 9)
        {
            nowAction = BossActions.jump_withOut_timer;
        }
        else
        {
            // Both axes beyond 6 units: the boss goes along whichever axis dominates.
            if (Math.Abs(transform.InverseTransformPoint(player.transform.position).y) > 6
                && Math.Abs(transform.InverseTransformPoint(player.transform.position).x) > 6)
            {
                if (transform.InverseTransformPoint(player.transform.position).y >= 0)
                {
                    // Example: offset (7, 8) gives forward because 7 < 8; offset (8, 7) gives
                    // right.
                    if (Math.Abs(transform.InverseTransformPoint(player.transform.position).x) < transform.InverseTransformPoint(player.transform.position).y)
                    {
                        nowAction = BossActions.go;
                        nowDirection = BossDirections.forward;
                    }
                    else if (transform.InverseTransformPoint(player.transform.position).x >= 0)
                    {
                        nowAction = BossActions.go;
                        nowDirection = BossDirections.right;
                    }
                    else
                    {
                        nowDirection = BossDirections.left;
                        nowAction = BossActions.go;
                    }
                }
                else if (transform.InverseTransformPoint(player.transform.position).y < 0)//меньше нуля
                {
                    if (Math.Abs(transform.InverseTransformPoint(player.transform.position).x) < Math.Abs(transform.InverseTransformPoint(player.transform.position).y))
                    {
                        nowAction = BossActions.go;
                        nowDirection = BossDirections.back;
                    }
                    else if (transform.InverseTransformPoint(player.transform.position).x >= 0)
                    {
                        nowAction = BossActions.go;
                        nowDirection = BossDirections.right;
                    }
                    else
                    {
                        nowDirection = BossDirections.left;
                        nowAction = BossActions.go;
                    }
                }
            }
            else  if (transform.InverseTransformPoint(player.transform.position).x >= 0)
            {
                    nowAction = BossActions.go;
                    nowDirection = BossDirections.right;
            }
            else
            {
                    nowDirection = BossDirections.left;
                    nowAction = BossActions.go;
            }

            // A ready jump_timer replaces the go choice from above; it is not reached in the
            // far-range case.
            if (jump_timer > Can_jump_after)
            {
                nowAction = BossActions.jump;

            }
        }

        // This alignment check also runs after a far-range choice. Example: offset (0.5, 4) gives
        // shotForw, or run if run_timer is ready. Offset (0.5, -4) gives NULL with back, which
        // DoAttack turns into GoBack. Offset (0.5, 8) leaves the earlier choice in place.
        if (Math.Abs(transform.InverseTransformPoint(player.transform.position).x) < 1)//Если мы на одной оси с ним проверяем его
        {
            if (Math.Abs(transform.InverseTransformPoint(player.transform.position).y) < 6)
            {
                if (transform.InverseTransformPoint(player.transform.position).y < 0)
                {

                    nowDirection = BossDirections.back;
                    nowAction = BossActions.NULL;

                }
                else
                {
                    nowAction = BossActions.shotForw;
                    if (run_timer > Can_run_after)
                    {
                        nowAction = BossActions.run;
                    }

                }
            }

        }
        else if (Math.Abs(transform.InverseTransformPoint(player.transform.position).y) < 1 &&
            Math.Abs(transform.InverseTransformPoint(player.transform.position).x) < 6)
        {
            if (transform.InverseTransformPoint(player.transform.position).x < 0)
            {
                nowAction = BossActions.shotLeft;
            }
            else
            {
                nowAction = BossActions.shotRight;
            }
        }
        // The next ready frame executes this choice instead of choosing again.
        elected_action = true;
    }
    /// <summary>
    /// Each listed case clears ready_to_Actions, so the loop waits for BossTank2 to report back.
    /// </summary>
    void DoAttack()
    {
        switch (nowAction)
        {
            case BossActions.NULL: body.GoBack(); ready_to_Actions = false; break;
            case BossActions.jump: body.Jump(player.transform.position); jump_timer = 0; ready_to_Actions = false; break;
            case BossActions.jump_withOut_timer: body.Jump(player.transform.position); ready_to_Actions = false; break;
            case BossActions.run: body.GoRunAnim(); run_timer = 0; ready_to_Actions = false; break;
            case BossActions.shotForw: gun.TowerToForward(); ready_to_Actions = false; break;
            case BossActions.shotLeft: gun.TowerToLeft(); ready_to_Actions = false; break;
            case BossActions.shotRight: gun.TowerToRight(); ready_to_Actions = false; break;
            // A go choice made in an attack period is delegated to DoMove.
            case BossActions.go: DoMove(); ready_to_Actions = false; break;
            default: break;
        }
    }
    /// <summary>
    /// With NULL or any unlisted direction, ready_to_Actions and elected_action stay unchanged, so
    /// DoMove runs again next frame.
    /// </summary>
    void DoMove()
    {
        switch (nowDirection)
        {
            // NeedGoFlag toggles the forward drive, which BossTank2.Update times using going_time.
            case BossDirections.forward: body.NeedGoFlag(); ready_to_Actions = false; break;
            case BossDirections.right: body.GoRight(); ready_to_Actions = false; break;
            case BossDirections.left: body.GoLeft(); ready_to_Actions = false; break;
            case BossDirections.back: body.GoBack(); ready_to_Actions = false; break;
            case BossDirections.NULL: break;
            default: break;
        }
    }
    /// <summary>
    /// Clears the level's boss flag through the LevelController held by the BossTank2 body.
    /// </summary>
    void OnDestroy()
    {
        body.lc.Scene_Has_the_Boss = false;
    }
}
