/*
 * Trigger zone that starts the linked gramophone each time an object with a Player component
 * enters it; other colliders are ignored.
 */
using UnityEngine;

public class GramaphoneStarter : MonoBehaviour
{
    public PlayGramaphone gramophone;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.TryGetComponent<Player>(out Player pl))
        {
            gramophone.PlayGramophon();
        }
    }
}
