using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class City
{
    public int Id;
    public string Name;
    public List<MissionGroup> MissionGroups;

    /// <summary>
    /// Completed becomes true only if every group is complete. An empty list counts as complete,
    /// and a null list throws.
    /// </summary>
    public void SetCompleted()
    {
        Completed = true;
        foreach (var item in MissionGroups)
        {
            if (!item.Completed)
            {
                Completed = false;
                return;
            }
        }
    }

    public bool Completed;
    /// <summary>
    /// As an auto-property, Star is not serialized by JsonUtility, so it is never loaded from JSON.
    /// </summary>
    public int Star { get; set; }
}

[System.Serializable]
public class MissionGroup
{
    public int Id;
    public List<Mission> Missions;

    public void SetCompleted()
    {
        Completed = true;
        foreach (var item in Missions)
        {
            if (!item.Completed)
            {
                Completed = false;
                return;
            }
        }

    }

    public bool Completed;
    public int Star;
}

[System.Serializable]
public class Mission
{
    public int Id;
    public string MissionText;

    public int TimeLimit;
    public List<int> HartLimits;

    public Enums.TimeType TimeIs;
    public Enums.HealthType HealthIs; // health limit type

    public List<int> PeopleNumberToShoot;

    public List<int> Coordinates;
    public List<int> Citizens;
    public List<int> Timers;

    public RewardVO FirstReward;
    public RewardVO ReplayReward;

    public bool Completed;
}

[System.Serializable]
public class RewardVO
{
    public int Gold;
    public int Diamond;
}
