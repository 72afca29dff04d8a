/*
 * One route waypoint's step: action type, wait seconds, and whether the target may die then.
 */
using UnityEngine;

public class TargetActionData : MonoBehaviour
{
    public float Time;
    public Enums.Action Type;
    public bool CanDie = true;
}
