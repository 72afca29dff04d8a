/*
 * Serializable city record holding its mission groups under a name and id.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public partial class City
{
    public string Name;
    public int Id;
    public List<MissionGroup> MissionGroups;
}
