/*
 * Acts as the level exit. When an object whose root holds a Player enters, it plays a refusal
 * animation while LevelController reports a boss, or the finish animation otherwise. NextLVL
 * passes on to LevelClear.
 */
using UnityEngine;

public class FinishLevel : MonoBehaviour
{
    private float timer = 2f;
    private float reTimer;
    private bool wasTry;
    public LevelController levelC;
    private Animator animator;
    void Start()
    {
        animator = GetComponent<Animator>();
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.transform.root.gameObject.TryGetComponent<Player>(out _))
        {
            if (!wasTry)
            {
                if (levelC.Scene_Has_the_Boss)
                {
                    animator.SetTrigger("don't open");
                }
                else
                {
                    animator.SetTrigger("finish");
                }
            }
            wasTry = true;
        }

    }
    /// <summary>
    /// wasTry blocks repeat triggers until reTimer reaches 2 seconds. reTimer then stays at timer,
    /// so after that point wasTry is cleared every frame.
    /// </summary>
    private void LateUpdate()
    {
        if (reTimer < timer)
        {
            reTimer += Time.deltaTime;
        }
        else
        {
            reTimer = timer;
            wasTry = false;
        }
    }
    public void NextLVL()
    {
        levelC.LevelClear();
    }
}
