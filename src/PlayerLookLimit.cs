/*
 * Per-position look limits in degrees; PlayerLook negates left and up as lower bounds.
 */
using UnityEngine;

public class PlayerLookLimit : MonoBehaviour
{
    public int left, right, up, down;

}
