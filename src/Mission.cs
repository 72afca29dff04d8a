/*
 * Serializable mission record; SuccessHud uses Completed to choose between FirstReward and
 * ReplayReward.
 */
using UnityEngine;

[System.Serializable]
public partial class Mission
{
    public string Name;
    public string Description;
    public string Goal;
    public string FailMessage;
    public string SuccessMessage;
    public int EnergyConsume;
    public int Id;
    public int Health;
    public bool Completed;
    public RewardVO FirstReward;
    public RewardVO ReplayReward;
}
