/*
 * Runs an NPC dialogue. A Player entering the trigger shows a prompt, and pressing E while idle
 * opens the text box, picks a message and types it one character per rate_time seconds.
 * coutLetters counts printed characters and also marks whether the first message has run. Some
 * messages reward the player: one raises tank speed by one and reveals missed_QuestObj, another
 * trades five gears for 50 HP. Leaving the trigger hides the box and stops typing.
 */
using UnityEngine;
using UnityEngine.UI;

public class dialog1 : MonoBehaviour
{
    public string a = "Привет! ты еще не потерял рассудок?! А я уж думал, что совсем один остался... Я потерял гусеницу... это обидно, ведь мы были очень близки, и я скучаю по ней. ты не принесешь мне ее? Она в небольшой комнатке. иди вдоль левой стены и найдешь.";
    public string b = "О, спасибо большое! Я, кстати, как и ты, робот, собранный тут. Меня зовут Ролли. За твою помощь я тебе тоже помогу. Видишь ли, я механик, так что могу тебя чинить и не только. Посмотрим... Вот, теперь ты ездишь быстрее!)) Еще можешь приносить механизмы. я использую их, чтобы тебя починить.";
    public string c = "Давай ты принесешь мне гусеницу? поговорим после. ";
    public string d = "Вот, за 5 механизмов 50 единиц прочности! ";
    private Animator animator;
    private Player player;
    public bool startShow;
    private float timer;
    public float rate_time;
    public char[] message;
    public Text textField;
    private GameObject textParent;
    private int coutLetters;
    public GameObject missed_QuestObj;

    void Start()
    {
        animator = GetComponent<Animator>();
        textParent = textField.transform.parent.gameObject;
        textParent.SetActive(false);
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.TryGetComponent<Player>(out Player script))
        {
            player = script;
            animator.SetTrigger("show the _E_");
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if(collision.TryGetComponent<Player>(out _))
        {
            textParent.SetActive(false);
            player = null;
            startShow = false;
        }
    }
    /// <summary>
    /// Choice order: a on the first talk, while coutLetters is 0. Then b once, when the player
    /// holds the quest object; c while the quest object is still missing; d once the quest is done
    /// and a repair qualifies. If none match, message and coutLetters stay at the previous text's
    /// end, so the box opens empty.
    /// </summary>
    public void ShowTheMessage()
    {
        textField.text = "";
        if(coutLetters == 0)
        {
            message = a.ToCharArray();
        }
        else if (player.hasQuestObject && !player.questClear)
        {
            coutLetters = 0;
            message = b.ToCharArray();
            player.gameObject.GetComponent<Tank>().speed++;
            missed_QuestObj.SetActive(true);
            player.questClear = true;
        }
        else if(!player.hasQuestObject && !player.questClear)
        {
            coutLetters = 0;
            message = c.ToCharArray();
        }
        else if(player.questClear && player.gears >= 5 && player.robot.HP <= player.robot.MaxHP - 50)
        {
            coutLetters = 0;
            message = d.ToCharArray();
            // Calls TakeDamage with -50 before spending the five gears and updating the gear
            // counter text.
            player.robot.TakeDamage(-50);
            player.gears-=5;
            player.gear_count.text = player.gears.ToString();
        }
    }
    public void ShowTheLetter()
    {
        textField.text += message[coutLetters];
        coutLetters++;
    }
    void Update()
    {
        // The timer resets after each letter. When all letters are shown, startShow clears, which
        // lets E start a new message.
        if (startShow) { 
            timer += Time.deltaTime;
            if (timer >= rate_time && coutLetters < message.Length) 
            {
                ShowTheLetter();
                timer = 0;
            }
            else if (coutLetters >= message.Length) 
            {
                timer = 0;
                startShow = false;
            }
        }
        // player is non-null only while the Player is inside the trigger. GetKey is true while E
        // is held, so holding it restarts as soon as typing ends.
        if (Input.GetKey("e") && startShow == false && player != null)
        {
            textParent.SetActive(true);
            ShowTheMessage();
            startShow = true;
        }
    }
}
