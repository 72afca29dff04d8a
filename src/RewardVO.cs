/*
 * Coin and energy amounts granted as a mission reward.
 */
using UnityEngine;

[System.Serializable]        
public partial class RewardVO
{
    public int Coin;
    public int Energy;
}
