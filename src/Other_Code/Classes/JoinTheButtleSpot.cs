using UnityEngine;

public class JoinTheButtleSpot : MonoBehaviour
{
    public AIForBoss2 boss;
    public ButtonOnGround button;
    public LevelController levelController;

    private void OnTriggerEnter2D(Collider2D collision)
    { 
        if (collision.gameObject.GetComponent<Player>() != null && button.wasTap)
        {
            boss.ToBattle();
            levelController.Scene_Has_the_Boss = true;
            Destroy(this.gameObject);
        }
    }
}
