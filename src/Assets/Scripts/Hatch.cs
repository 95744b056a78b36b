/*
 * Floor hatch that registers with the scene's LevelController at Start, so VerifyDidDoorsOpen can
 * open it; a touching Player can open it too. TryOpen fires the animation only once. BuildTower
 * spawns the turret at the hatch, aims its LookOnPlayer at the level's player and removes the
 * hatch.
 */
using UnityEngine;

public class Hatch : MonoBehaviour
{
    public TurretTower prefabOfTurret;
    private Animator animator;
    [HideInInspector]
    public bool isOpen;
    private LevelController levelController;

    void Start()
    {
        levelController = FindObjectOfType<LevelController>();
        animator = GetComponent<Animator>();
        levelController.hatches.Add(this);
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.TryGetComponent<Player>(out _))
        {
            TryOpen();
        }
    }
    public void TryOpen()
    {
        if (!isOpen)
        {
            animator.SetTrigger("open");
            isOpen = true;
        }
    }
    public void BuildTower()
    {
        TurretTower tower = Instantiate(prefabOfTurret, transform.position, Quaternion.identity);
        tower.transform.SetParent(tower.transform);
        tower.GetComponentInChildren<LookOnPlayer>().target = levelController.player;
        Destroy(gameObject);
    }
}
