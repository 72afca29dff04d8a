/*
 * Serializable group of missions with completion and target-display flags.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]    
public partial class MissionGroup
{
    public string Name;
    public int Id;
    public bool Completed;
    public bool ShowTarget;
    public List<Mission> Missions;
}
