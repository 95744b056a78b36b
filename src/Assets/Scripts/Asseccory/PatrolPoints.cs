/*
 * Empty marker component; AiForTanks reads only the transform positions of objects that carry it.
 */
using UnityEngine;

public class PatrolPoints : MonoBehaviour
{
}
