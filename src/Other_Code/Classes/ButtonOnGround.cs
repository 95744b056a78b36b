/*
 * Pressure plate: the first Player contact swaps the light sprite and sets wasTap. On every
 * physics step that any collider stays on it, the controller re-checks buttons and doors.
 */
using UnityEngine;

public class ButtonOnGround : MonoBehaviour
{
    public lightOnBotton light;
    public bool wasTap;
    [HideInInspector]
    public LevelController levelController;
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.TryGetComponent<Player>(out _) && !wasTap)
        {
            light.ChangeSpr();
            wasTap = true;
        }
        if (levelController != null)
        {
            levelController.VerifyDidDoorsOpen();
        }
    }
}
