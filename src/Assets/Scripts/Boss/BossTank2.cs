/*
 * Body of the second boss: a Destructible that carries out the moves and attacks AIForBoss2
 * commands, mostly through Animator triggers, and reports completion back to it. A jump lifts the
 * boss 15 units off the play plane in z over the target and spawns a Boss2_Shadow there. When that
 * shadow calls Fell, the boss lands, its trigger collider damages the player once, the camera
 * shakes, and the level bridge breaks the first time. Forward drives and runs are timed in Update,
 * turns are counted fixed-step rotations in FixedUpdate, and TakeDamage updates a coloured health
 * bar before destroying the boss.
 */
using UnityEngine;
using UnityEngine.UI;


public class BossTank2 : Destructible
{
    GameObject Hp_progressbar_go;
    public Image HP_Progressbar;
    public Vector3 first_target;
    Animator animator;
    Rigidbody2D rig;
    public GameObject shadow;
    BoxCollider2D col;
    [HideInInspector]
    public bool fel = false;
    Vector3 target;
    /// <summary>
    /// A run lasts 3 seconds at 4 units per second, about 12 units.
    /// </summary>
    float running_time = 3F;
    Player pl;
    [HideInInspector]
    public GunBoss2 gun;
    /// <summary>
    /// Counts fixed steps of the current turn; FixedUpdate resets it to 0 on any step with no turn
    /// pending.
    /// </summary>
    int i = 1;
    void Start()
    {
        animator = GetComponent<Animator>();
        rig = GetComponent<Rigidbody2D>();
        col = GetComponent<BoxCollider2D>();
        pl = FindObjectOfType<Player>();
        // The LevelController comes from the Player, so a Player must exist when Start runs.
        lc = pl.levelController;
        Hp_progressbar_go = HP_Progressbar.gameObject;
        // The health bar stays hidden until FirstDjump.
        Hp_progressbar_go.SetActive(false);
    }
    public void FirstDjump()
    {
        Jump(first_target);
        Hp_progressbar_go.SetActive(true);
    }
    public void Jump(Vector3 target)
    {
        // The collider becomes a trigger for the jump, which lets OnTriggerStay2D detect the
        // player on landing; JoltTheCam makes it solid again.
        col.isTrigger = true;
        this.target = target;
        animator.SetTrigger("Jump");
        // Pauses the AIForBoss2 loop during the jump.
        GetComponent<AIForBoss2>().was_first_Action = false;
    }
    public void LittleKinematicPause()
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 15);
        BeAbovePlayer();
    }
    /// <summary>
    /// Places the boss over the stored target, 15 units lower in z, and spawns a shadow at the
    /// target itself. The shadow gets this boss so its DropTheBoss can call Fell.
    /// </summary>
    public void BeAbovePlayer()
    {
        transform.position = new Vector3(target.x, target.y, target.z - 15);
        GameObject sh = Instantiate(shadow, target, transform.rotation);
        sh.transform.parent = sh.transform;
        sh.GetComponent<Boss2_Shadow>().boss = this;
    }


    public void Fell()
    {
        animator.SetTrigger("Fell");
        // Moves the boss back onto the target's own z, on the play plane.
        transform.position = target;
    }
    public void GiveDmgAfterJump()
    {
        // Arms the landing damage; OnTriggerStay2D uses it at most once.
        fel = true;
        // The one fixed-step delay keeps the collider a trigger a little longer, giving
        // OnTriggerStay2D a chance to hit the player.
        Invoke("JoltTheCam", Time.fixedDeltaTime);
    }
    private void OnTriggerStay2D(Collider2D collision)
    {
        var player = collision.gameObject.GetComponent<Player>();
        if (player != null && fel == true)
        {
            // Deals 150 damage to the Destructible on the player's parents; clearing fel limits
            // this to one hit per landing.
            player.gameObject.GetComponentInParent<Destructible>().TakeDamage(150, player.gameObject);
            fel = false;
        }
    }
    public void JoltTheCam()
    {
        pl.camera.ToJolt();
        col.isTrigger = false;
        fel = false;
        // Only the first landing breaks the bridge; the level flag stops repeats.
        if (!lc.brige_Was_Broken)
        {
            lc.brigeLink.BrokeTheBrige();
            lc.brige_Was_Broken = true;
        }
    }

    bool needRun = false, needRotateToLeft = false, needRotateToRight = false, needRotateToBack = false;
    /// <summary>
    /// Toggles running and resets the timer it shares with Go; Update calls it again when the run
    /// ends, which turns needRun back off.
    /// </summary>
    public void ToRun()
    {
        timer = 0;
        needRun = !needRun;
        animator.SetBool("GoForward", false);
    }
    /// <summary>
    /// Only sets the animation trigger; the timed run itself starts when ToRun sets needRun.
    /// </summary>
    public void GoRunAnim()
    {
        animator.SetTrigger("GoRunAnim");
    }
    public void GoForward()
    {
        animator.SetBool("GoForward", true);
    }
    /// <summary>
    /// FixedUpdate performs the turn, then calls NeedGoFlag to start driving forward.
    /// </summary>
    public void GoRight()
    {
        animator.SetTrigger("GoRight");
        needRotateToRight = true;
    }
    public void GoLeft()
    {
        animator.SetTrigger("GoLeft");
        needRotateToLeft = true;
    }
    /// <summary>
    /// Sets no animation trigger; the boss turns 180 degrees and then calls EndMove directly,
    /// without driving forward.
    /// </summary>
    public void GoBack()
    {
        needRotateToBack = true;
    }
    bool needGo = false;
    public float going_time;
    float timer;
    /// <summary>
    /// The same call starts and stops the forward drive, because it toggles needGo.
    /// </summary>
    public void NeedGoFlag()
    {
        timer = 0;
        needGo = !needGo;
        animator.SetBool("GoForward", needGo);
        print("NeedGoFlag() +");
    }
    public void Go()
    {
        // Velocity is set along the facing direction at 2 units per second.
        rig.velocity = transform.up * 2f;
    }
    public void Run()
    {
        rig.velocity = transform.up * 4f;
    }
    /// <summary>
    /// Example: with going_time 1.5, Go runs every frame until timer reaches 1.5. Then EndMove is
    /// reported, the velocity is zeroed and NeedGoFlag turns needGo off.
    /// </summary>
    void Update()
    {
        if (needGo && going_time > timer)
        {
            timer += Time.deltaTime;
            Go();
        }
        else if (needGo && going_time <= timer)
        {
            GetComponent<AIForBoss2>().EndMove();
            rig.velocity = new Vector2(0, 0);
            NeedGoFlag();

        }
        if (needRun && running_time > timer)
        {
            timer += Time.deltaTime;
            Run();
        }
        else if (needRun && running_time <= timer)
        {
            GetComponent<AIForBoss2>().EndAction();
            rig.velocity = new Vector2(0, 0);
            ToRun();
        }
    }
    /// <summary>
    /// Turns happen in fixed steps of 0.9 degrees: 100 steps make 90 degrees for left or right, and
    /// 200 steps make 180 degrees for back.
    /// </summary>
    void FixedUpdate()
    {
        if (needRotateToLeft)
        {
            if (i >= 100)
            {
                NeedGoFlag();
                needRotateToLeft = false;
                return;
            }
            // A positive z angle turns counter-clockwise, toward the left.
            transform.Rotate(0, 0, 0.9f);
            i++;
        }
        else if (needRotateToRight)
        {
            if (i >= 100)
            {
                NeedGoFlag();
                needRotateToRight = false;
                return;
            }
            transform.Rotate(0, 0, -0.9f);
            i++;
        }
        else if (needRotateToBack)
        {
            if (i >= 200)
            {
                GetComponent<AIForBoss2>().EndMove();
                needRotateToBack = false;
                return;
            }
            transform.Rotate(0, 0, 0.9f);
            i++;
        }
        else
        {
            // Reset on idle steps so each turn counts from 0.
            i = 0;
        }
    }
    /// <summary>
    /// The cast to float avoids integer division. Example: 300 of 1000 HP gives a fill of 0.3. On
    /// an enemy-tagged root the colour is (0.3, 0.7, 0), so the bar goes from red at full health
    /// toward green; otherwise the channels are swapped.
    /// </summary>
    public void TakeDamage(int dmg)
    {
        HP -= dmg; //Вычитаем у нашего HP кол-во урона, которое было получено
        HP_Progressbar.enabled = true;
        HP_Progressbar.fillAmount = (float)HP / MaxHP;
        if (transform.root.tag == "enemy")
        {
            HP_Progressbar.color = new Color(HP_Progressbar.fillAmount, 1 - HP_Progressbar.fillAmount, 0);
        }
        else
        {
            HP_Progressbar.color = new Color(1 - HP_Progressbar.fillAmount, HP_Progressbar.fillAmount, 0);
        }

        if (HP <= 0) //Если наш HP становится меньше или равным нулю, то
        {
            GameObject impact = Instantiate(Impact, transform.position, Quaternion.identity);
            impact.transform.SetParent(impact.transform);

            if (drop != null)
            {
                foreach (var item in drop)
                {
                    Instantiate(item, transform.position, Quaternion.identity);
                }
            }
            if (gameObject.tag != "Player")
            {
                // Kills are counted for everything not tagged Player.
                lc.kills++;
            }
            Destroy(gameObject); //Уничтажаем то, на что повешен данный скрипт (нужно указывать только если для разных объектов разный Order in Layer или нужно указать конкретный объект для удаления, например, тела, пожара и т.д.)
        }
    }
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.TryGetComponent<Player>(out Player player))
        {
            // Touching the player deals 10 damage per collision.
            player.gameObject.GetComponentInParent<Destructible>().TakeDamage(10, player.gameObject);
        }
    }
    /// <summary>
    /// Forward to the GunBoss2 that AIForBoss2.Start assigns to gun.
    /// </summary>
    public void BossGunFire()
    {
        gun.BossGunFire();
    }
    public void TowerFromForward()
    {
        gun.TowerFromForward();
    }
    public void TowerFromRight()
    {
        gun.TowerFromRight();
    }
    public void TowerFromLeft()
    {
        gun.TowerFromLeft();
    }
}
