/*
 * Adds completion roll-up and level fields to the partial City, MissionGroup, Mission and RewardVO
 * classes; a group counts as completed only when every mission is, and a city only when every
 * group is.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class City
{
    public void SetCompleted()
    {
        // Assumes completed and clears the flag at the first incomplete group; an empty group list
        // stays completed. Group flags are read as they stand, not recomputed here.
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
    public int Star { get; set; }
}

public partial class MissionGroup
{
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

    public int Star;
}

public partial class Mission
{
    public string MissionText;

    public int TimeLimit;
    public List<int> HartLimits;

    public Enums.TimeType TimeIs;
    public Enums.HealthType HealthIs; // health limit type

    public List<int> PeopleNumberToShoot;

    public List<int> Coordinates;
    public List<int> Citizens;
    public List<int> Timers;
}

public partial class RewardVO
{
    public int Gold;
    public int Diamond;
}
