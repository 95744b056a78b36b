/*
 * Drives the player's tank by reading keyboard and mouse each frame to move the Tank, fire the
 * active gun, swap between two gun slots and toggle pause. Start builds the loadout from
 * PlayerPrefs: a fresh game gets the slot 0 prefab with 15 rounds, and otherwise speed, slot
 * prefabs, active slot, ammo and gears are restored. anotherGun holds up to two prefabs taken from
 * possibleGuns, while ammoCount and gun_is_loaded are indexed in parallel by
 * currentNumberOf_anotherGun. Only the active slot has a live Gun instance, childed to the player.
 * Pickups call GetAmmo_Or_New_Turret and GetGears, and Tank calls ChangeText and toDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
    public LevelSyncTransition bagaj;
    [HideInInspector] public Gun gun;
    public Tank robot;
    public Text textHP;
    [HideInInspector] public CameraBehavior camera;
    public bool hasQuestObject;
    public bool questClear;
    private bool pause;
    public LevelController levelController;
    /// <summary>
    /// The index into this array is the i passed to GetAmmo_Or_New_Turret and the tower numbers
    /// stored in PlayerPrefs, so its order must match the pickup cases 0 to 3.
    /// </summary>
    public GameObject[] possibleGuns=new GameObject[4];
    /// <summary>
    /// Slot 0 is always filled by Start. A null slot 1 means the player owns a single gun, which
    /// disables ChangeGun and switches GetAmmo_Or_New_Turret to its second branch.
    /// </summary>
    public GameObject[] anotherGun=new GameObject[2];
    /// <summary>
    /// Cleared when the slot fires. When it is true at a swap, ChangeGun sets the new instance's
    /// fire timer to its rateOfFire.
    /// </summary>
    [HideInInspector] public bool[] gun_is_loaded=new bool[2];
    [HideInInspector] public int[] ammoCount = new int[2]; // тут любое кол-во патронов любого оружия
    [HideInInspector] public int currentNumberOf_anotherGun; // 0 or 1 - число массива anotherGun или ammoCount, отвеч. за текущ. пушку
    public Text countAmmoTXT;

    public Shield shield_prefab;
    public Shield shield_obj;
    private bool canUseShield;

    public int gears;
    public Text gear_count;
    void Start() // стартап
    {
        print(PlayerPrefs.GetInt("FirstGame"));
        // GetInt returns 0 when the key is missing, so a missing key also counts as a fresh game.
        // Slot 0 then keeps the prefab assigned in the Inspector.
        if (PlayerPrefs.GetInt("FirstGame") == 0)
        {
            ammoCount[0] = 15;
            gun = Instantiate(anotherGun[0], gameObject.transform).GetComponent<Gun>();
            currentNumberOf_anotherGun = 0;
        }
        else
        {
            // HP is refilled to the maximum rather than restored, while speed comes from the save.
            robot.HP = robot.MaxHP;
            robot.speed = PlayerPrefs.GetFloat("Speed");
            // The stored tower numbers index possibleGuns. A negative SecondTowerNum leaves slot 1
            // with whatever value it already had.
            anotherGun[0] = possibleGuns[PlayerPrefs.GetInt("FirstTowerNum")];

            if (PlayerPrefs.GetInt("SecondTowerNum") >= 0)
                anotherGun[1] = possibleGuns[PlayerPrefs.GetInt("SecondTowerNum")];

            currentNumberOf_anotherGun = PlayerPrefs.GetInt("currentNumberOf_anotherGun");
            ammoCount[0] = PlayerPrefs.GetInt("ammoCount");
            ammoCount[1] = PlayerPrefs.GetInt("ammoCount1");
            gears = PlayerPrefs.GetInt("gearsCount");
            // Parenting the instance to the player makes the gun follow the tank.
            gun = Instantiate(anotherGun[currentNumberOf_anotherGun], gameObject.transform).GetComponent<Gun>();
        }
        countAmmoTXT.text =" " + ammoCount[currentNumberOf_anotherGun].ToString()+" ";
        gear_count.text = gears.ToString();
    }

    void Update()
    {
        // GunFire is called on every frame the button is held while the active slot's count is
        // above zero, and the label is then re-read from ammoCount.
        if (Input.GetMouseButton(0))
        {
            if (ammoCount[currentNumberOf_anotherGun] > 0)
            {
                gun.GunFire();
                gun_is_loaded[currentNumberOf_anotherGun] = false;
                countAmmoTXT.text = " " + ammoCount[currentNumberOf_anotherGun].ToString() + " ";
            }
        }
        // Velocity is zeroed every frame before input is read, so the tank moves only on frames a
        // key is held. The else-if chain allows one direction per frame in the order w, d, a, s:
        // holding w and d moves the tank up.
        robot.StopGo();

        if (Input.anyKey)
        {

            if (Input.GetKey("w"))
            {
                robot.Up();
            }
            else if (Input.GetKey("d"))
            {
                robot.Right();
            }
            else if (Input.GetKey("a"))
            {
                robot.Left();
            }
            else if (Input.GetKey("s"))
            {
                robot.Down();
            }
        }
        
        if (Input.GetKeyDown("p"))
            Pause();
        // A swap is ignored while the left button is held, so the gun cannot change in the middle
        // of firing.
        if (Input.GetMouseButtonDown(1) && !Input.GetMouseButton(0))
        {
            ChangeGun();
            countAmmoTXT.text = " " + ammoCount[currentNumberOf_anotherGun].ToString() + " ";
        }

    }
    
    
    /// <summary>
    /// A timeScale of 0 freezes time-scaled movement and timers. The cursor is shown only while
    /// paused.
    /// </summary>
    private void Pause()
    {
        pause = !pause;
        if (pause)
            Time.timeScale = 0;
        else Time.timeScale = 1;
        Cursor.visible = pause;
    }
    


    /// <summary>
    /// The current instance is destroyed and the other slot's prefab is instantiated in its place.
    /// Nothing happens unless slot 1 holds a prefab.
    /// </summary>
    private void ChangeGun()
    {
        if (anotherGun[1] != null)
        {
            if (currentNumberOf_anotherGun == 0)
            {
                Destroy(gun.gameObject);
                gun = Instantiate(anotherGun[1], gameObject.transform).GetComponent<Gun>();
                currentNumberOf_anotherGun = 1;
                if(gun_is_loaded[currentNumberOf_anotherGun])
                gun.timerFor_RateOfFire = gun.rateOfFire;
                // Without this return the next check would see slot 1 and switch straight back to
                // slot 0 in the same call.
                return;

            }
            if (currentNumberOf_anotherGun == 1)
            {
                Destroy(gun.gameObject);
                gun = Instantiate(anotherGun[0], gameObject.transform).GetComponent<Gun>();
                currentNumberOf_anotherGun = 0;
                if(gun_is_loaded[currentNumberOf_anotherGun])
                gun.timerFor_RateOfFire = gun.rateOfFire;
                return;

            }
        }
    }
    
    /// <summary>
    /// For example, 30 and 100 produce the label "30 / 100".
    /// </summary>
    public void ChangeText(int now, int max)
    {
        textHP.text = now.ToString() + " / " + max.ToString();
    }
    /// <summary>
    /// i indexes possibleGuns, and each kind carries its own amount: 15, 90, 12 or 7. Only prefab
    /// slots and counts change here, so a replaced gun appears only after the next ChangeGun.
    /// </summary>
    public void GetAmmo_Or_New_Turret(int i)// 0 - свои, 1- покупная(установится вместо запасной) 
    {
        // With two slots, the pickup's NUM_OF_GUN is compared with both slots: a match adds ammo
        // to that slot, and otherwise the inactive slot is replaced. Example: slot 0 default, slot
        // 1 shotgun active, mini gun picked (i = 1), so slot 0 becomes the mini gun with 90
        // rounds.
        if (anotherGun[1] != null)
        {
            switch (i)
            {
                case 0:// default gun
                    {
                        if (possibleGuns[i].GetComponent<Gun>().NUM_OF_GUN == anotherGun[0].GetComponent<Gun>().NUM_OF_GUN)
                        {
                            ammoCount[0] += 15; break;
                        }
                        else if (possibleGuns[i].GetComponent<Gun>().NUM_OF_GUN == anotherGun[1].GetComponent<Gun>().NUM_OF_GUN)
                        {
                            ammoCount[1] += 15; break;
                        }
                        else if (currentNumberOf_anotherGun == 0)
                        {
                            anotherGun[1] = possibleGuns[i]; ammoCount[1] = 15; break;
                        }
                        else if (currentNumberOf_anotherGun == 1)
                        {
                            anotherGun[0] = possibleGuns[i]; ammoCount[0] = 15; break;
                        }


                        break;
                    }
                case 1:///mini gun
                    {
                        if (possibleGuns[i].GetComponent<Gun>().NUM_OF_GUN == anotherGun[0].GetComponent<Gun>().NUM_OF_GUN)
                        {
                            ammoCount[0] += 90; break;
                        }
                        else if (possibleGuns[i].GetComponent<Gun>().NUM_OF_GUN == anotherGun[1].GetComponent<Gun>().NUM_OF_GUN)
                        {
                            ammoCount[1] += 90; break;
                        }
                        else if (currentNumberOf_anotherGun == 0)
                        {
                            anotherGun[1] = possibleGuns[i]; ammoCount[1] = 90; break;
                        }
                        else if (currentNumberOf_anotherGun == 1)
                        {
                            anotherGun[0] = possibleGuns[i]; ammoCount[0] = 90; break;
                        }
                        break;
                    }
                case 2:// shotgun
                    {
                        if (possibleGuns[i].GetComponent<Gun>().NUM_OF_GUN == anotherGun[0].GetComponent<Gun>().NUM_OF_GUN)
                        {
                            ammoCount[0] += 12; break;
                        }
                        else if (possibleGuns[i].GetComponent<Gun>().NUM_OF_GUN == anotherGun[1].GetComponent<Gun>().NUM_OF_GUN)
                        {
                            ammoCount[1] += 12; break;
                        }
                        else if (currentNumberOf_anotherGun == 0)
                        {
                            anotherGun[1] = possibleGuns[i]; ammoCount[1] = 12; break;
                        }
                        else if (currentNumberOf_anotherGun == 1)
                        {
                            anotherGun[0] = possibleGuns[i]; ammoCount[0] = 12; break;
                        }
                        break;
                    }
                case 3:// hadzouka
                    {
                        if (possibleGuns[i].GetComponent<Gun>().NUM_OF_GUN == anotherGun[0].GetComponent<Gun>().NUM_OF_GUN)
                        {
                            ammoCount[0] += 7; break;
                        }
                        else if (possibleGuns[i].GetComponent<Gun>().NUM_OF_GUN == anotherGun[1].GetComponent<Gun>().NUM_OF_GUN)
                        {
                            ammoCount[1] += 7; break;
                        }
                        else if (currentNumberOf_anotherGun == 0)
                        {
                            anotherGun[1] = possibleGuns[i]; ammoCount[1] = 7; break;
                        }
                        else if (currentNumberOf_anotherGun == 1)
                        {
                            anotherGun[0] = possibleGuns[i]; ammoCount[0] = 7; break;
                        }
                        break;
                    }
            }
        }
        else
        {
            // With one slot, case 0 adds 15 to slot 0 whatever gun it holds, and cases 1 to 3 fill
            // the inactive slot with the new gun and its full amount.
            switch (i)
            {
                case 0:
                    {
                        ammoCount[0] += 15;
                        break;
                    }
                case 1:
                    {
                        if (currentNumberOf_anotherGun == 0)
                        {
                            anotherGun[1] = possibleGuns[i];
                            ammoCount[1] = 90;
                        }
                        else if (currentNumberOf_anotherGun == 1)
                        {
                            anotherGun[0] = possibleGuns[i]; ammoCount[0] = 90;
                        }
                        break;
                    }
                case 2:
                    {
                        if (currentNumberOf_anotherGun == 0)
                        {
                            anotherGun[1] = possibleGuns[i];
                            ammoCount[1] = 12;
                        }
                        else if (currentNumberOf_anotherGun == 1)
                        {
                            anotherGun[0] = possibleGuns[i]; ammoCount[0] = 12;
                        }
                        break;
                    }
                case 3:
                    {
                        if (currentNumberOf_anotherGun == 0)
                        {
                            anotherGun[1] = possibleGuns[i]; ammoCount[1] = 7;
                        }
                        else if (currentNumberOf_anotherGun == 1)
                        {
                            anotherGun[0] = possibleGuns[i]; ammoCount[0] = 7;
                        }
                        break;
                    }
            }
        }
        // Only the active slot's count is shown, so ammo added to the other slot is not visible
        // until a swap.
        countAmmoTXT.text = " " + ammoCount[currentNumberOf_anotherGun].ToString() + " ";
    }
    public void GetGears()
    {
        gears++;
        gear_count.text=gears.ToString();
    }
    /// <summary>
    /// The cursor is restored before LevelController.GameOver takes over.
    /// </summary>
    public void toDestroy()
    {
        Cursor.visible = true;
        levelController.GameOver();
    }
}
