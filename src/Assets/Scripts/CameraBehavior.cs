/*
 * Keeps the camera 10 units behind the Player on z, following its x and y every LateUpdate. ToJolt
 * starts a shake that lasts timeJolt seconds, timed in Update, during which x and y each get a
 * random offset between -0.5 and 0.5.
 */
using UnityEngine;

public class CameraBehavior : MonoBehaviour
{
    private float timer;
    [SerializeField]
    private float timeJolt = 0.01f;
    public Player pl;
    [HideInInspector]
    public bool withBoomAnim;
    void Start()
    {
        // Registers with the Player so it can call ToJolt; pl must be set in the Inspector or this
        // throws.
        pl.camera = this;
    }
    public void ToJolt()
    {
        timer = 0;
        withBoomAnim = true;
    }
    void Update()
    {
        if (withBoomAnim)
        {
            timer += Time.deltaTime;
            if(timer >= timeJolt)
            {
                withBoomAnim = false;
            }
        }
    }
    void LateUpdate()
    {
        if (!withBoomAnim) { 
            transform.position = new Vector3(pl.gameObject.transform.position.x, pl.gameObject.transform.position.y, pl.gameObject.transform.position.z - 10);
        }
        else
        {
            transform.position = new Vector3(pl.gameObject.transform.position.x + Random.Range(-0.5f,0.5f), pl.gameObject.transform.position.y + Random.Range(-0.5f, 0.5f), pl.gameObject.transform.position.z - 10);
        }
    }
}
