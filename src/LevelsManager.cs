/*
 * Loads the city, mission-group and mission tree from a JSON resource, overlays saved completion
 * flags, and tracks which city, group and mission are active. Awake reads the save string before
 * parsing so the flags can be applied, then selects the first incomplete entries. Each assignment
 * to an Active property raises its change event, so navigation sets city, then group, then mission
 * in that order. Navigation uses Ids as list indexes, so ids must match each item's position.
 * SaveGame writes only completion flags, nested by position, and runs again on destroy.
 */
using SimpleJSON;
using System.Collections.Generic;
using UnityEngine;

public class LevelsManager : MonoBehaviour
{
    public static LevelsManager Instance;

    public List<City> Cities;

    private City _activeCity;
    /// <summary>
    /// Every assignment, even of the same city, raises CityChanged through OnCityChanged.
    /// </summary>
    public City ActiveCity
    {
        get { return _activeCity; }
        set
        {
            _activeCity = value;
            OnCityChanged();
        }
    }

    private MissionGroup _missionGroup;
    public MissionGroup ActiveMissionGroup
    {
        get { return _missionGroup; }
        set
        {
            _missionGroup = value;
            OnMissionGroupChanged();
        }
    }
    private Mission _mission;
    public Mission ActiveMission
    {
        get { return _mission; }
        set
        {
            _mission = value;
            OnMissionChanged();
        }
    }

    public delegate void CityDelegate(City city);
    public event CityDelegate CityChanged;

    public delegate void MissionGroupDelegate(MissionGroup missionGroup);
    public event MissionGroupDelegate MissionGroupChanged;

    public delegate void MissionDelegate(Mission mission);
    public event MissionDelegate MissionChanged;
    
    private string SavedLevelDataJson;

    void Awake()
    {
        Instance = this;

        // Read before ParseAllLevels, which applies these saved flags; an empty string means
        // nothing has been saved yet.
        SavedLevelDataJson = PlayerPrefs.GetString("LevelSaveData", "");

        ParseAllLevels("levels-en");

        UpdateSelectedMission();
    }

    public void UpdateSelectedMission()
    {
        // Each step feeds the next; with no cities ActiveCity is null and the group lookup throws
        // on it.
        ActiveCity = GetFirstIncompleteCity();
        ActiveMissionGroup = GetFirstIncompleteMissionGroup(ActiveCity);
        ActiveMission = GetFirstIncompleteMission(ActiveMissionGroup);
    }
    public void NextMission()
    {

        // Id is taken as the mission's index. With three missions and Id 2, 3 > 3 is false, so the
        // last mission stays active.
        if (ActiveMissionGroup.Missions.Count > ActiveMission.Id + 1)
        {
            ActiveMission = ActiveMissionGroup.Missions[ActiveMission.Id + 1];
        }
    }
    public void NextCity()
    {
        // Moving to another city resets group and mission to its first incomplete ones; at the
        // last city nothing changes.
        if (Cities.Count > ActiveCity.Id + 1)
        {
            ActiveCity = Cities[ActiveCity.Id + 1];
            ActiveMissionGroup = GetFirstIncompleteMissionGroup(ActiveCity);
            ActiveMission = GetFirstIncompleteMission(ActiveMissionGroup);
        }
    }
    public void ChangeMissionGroup(int id)
    {
        // Reselecting the active group does nothing, so no events are raised and the chosen
        // mission is kept.
        if(ActiveMissionGroup != null && ActiveMissionGroup.Id == id)
        {
            return;
        }
        // Looks only in the active city; an unknown id leaves the selection unchanged.
        var mg = GetMissionGroupWithId(id);
        if (mg != null)
        {
            ActiveMissionGroup = mg;
            ActiveMission = GetFirstIncompleteMission(ActiveMissionGroup);
        }
    }

    public void PreviousMission()
    {
        if (ActiveMission.Id > 0)
        {
            ActiveMission = ActiveMissionGroup.Missions[ActiveMission.Id - 1];
        }
    }
    public void PreviousCity()
    {
        if (ActiveCity.Id > 0)
        {
            ActiveCity = Cities[ActiveCity.Id - 1];
            ActiveMissionGroup = GetFirstIncompleteMissionGroup(ActiveCity);
            ActiveMission = GetFirstIncompleteMission(ActiveMissionGroup);
        }
    }

    private void OnCityChanged()
    {
        // A C# event with no subscribers is null, so it is checked before being raised.
        if (CityChanged != null)
        {
            CityChanged(ActiveCity);
        }
    }
    private void OnMissionGroupChanged()
    {
        if (MissionGroupChanged != null)
        {
            MissionGroupChanged(ActiveMissionGroup);
        }
    }
    private void OnMissionChanged()
    {
        if (MissionChanged != null)
        {
            MissionChanged(ActiveMission);
        }
    }

    private City GetFirstIncompleteCity()
    {
        // Also refreshes each group's Completed from its missions while scanning, stopping at the
        // first incomplete group and returning its city. If all groups are complete the last city
        // is returned; with no cities, null.
        if (Cities.Count > 0)
        {
            for (int i = 0; i < Cities.Count; i++)
            {
                for (int j = 0; j < Cities[i].MissionGroups.Count; j++)
                {
                    Cities[i].MissionGroups[j].SetCompleted();
                    if (!Cities[i].MissionGroups[j].Completed)
                    {
                        return Cities[i];
                    }
                }
            }

            return Cities[Cities.Count - 1];
        }
        else
        {
            return null;
        }
    }

    private Mission GetFirstIncompleteMission(MissionGroup missionGroup)
    {
        // Returns the first mission not marked Completed, the last mission when all are, and null
        // for an empty list.
        if (missionGroup.Missions.Count > 0)
        {
            for (int i = 0; i < missionGroup.Missions.Count; i++)
            {
                if (!missionGroup.Missions[i].Completed)
                {
                    return missionGroup.Missions[i];
                }
            }
            return missionGroup.Missions[missionGroup.Missions.Count - 1];
        }
        else
        {
            return null;
        }
    }

    private MissionGroup GetFirstIncompleteMissionGroup(City city)
    {
        if (city.MissionGroups.Count > 0)
        {
            for (int i = 0; i < city.MissionGroups.Count; i++)
            {
                // A group counts as finished when its last mission is completed, whatever the
                // earlier ones are: missions [done, not done, done] pass. A group with no missions
                // gives index -1 and throws.
                if (!city.MissionGroups[i].Missions[city.MissionGroups[i].Missions.Count - 1].Completed)
                {          
                    return city.MissionGroups[i];                    
                }
            }
            return city.MissionGroups[city.MissionGroups.Count - 1];
        }
        else
        {
            return null;
        }
    }

    private MissionGroup GetMissionGroupWithId(int id)
    {
        // Searches only ActiveCity's groups and returns null when none has the id.
        if (ActiveCity.MissionGroups.Count> 0)
        {
            for (int i = 0; i < ActiveCity.MissionGroups.Count; i++)
            {
                if (ActiveCity.MissionGroups[i].Id == id)
                {
                    return ActiveCity.MissionGroups[i];
                }
            }
            return null;
        }
        else
        {
            return null;
        }
    }

    public City GetCityWithName(string name)
    {
        for (int i = 0; i < Cities.Count; i++)
        {
            if (Cities[i].Name == name)
            {
                return Cities[i];
            }
        }
        return null;
    }

    public City GetCityWithId(int id)
    {
        for (int i = 0; i < Cities.Count; i++)
        {
            if (Cities[i].Id == id)
            {
                return Cities[i];
            }
        }
        return null;
    }

    public void ParseAllLevels(string source)
    {
        // Rebuilds Cities from scratch. SimpleJSON walks the nested arrays while JsonUtility fills
        // each node's plain fields, so the MissionGroups and Missions lists are recreated and
        // filled by hand.
        Cities = new List<City>();
        string jsonstr = Resources.Load<TextAsset>(source).text;

        JSONNode parsedJson = JSONNode.Parse(jsonstr);
        var ParsedCities = parsedJson["Cities"].AsArray;
        for (int i = 0; i < ParsedCities.Count; i++)
        {
            var city = JsonUtility.FromJson<City>(ParsedCities[i].ToString());

            city.MissionGroups = new List<MissionGroup>();
            var missionGroups = ParsedCities[i]["MissionGroups"].AsArray;

            for (int j = 0; j < missionGroups.Count; j++)
            {
                MissionGroup group = JsonUtility.FromJson<MissionGroup>(missionGroups[j].ToString());
                city.MissionGroups.Add(group);
                group.Missions = new List<Mission>();

                var missions = missionGroups[j]["Missions"].AsArray;
                for (int k = 0; k < missions.Count; k++)
                {               
                    Mission mission = JsonUtility.FromJson<Mission>(missions[k].ToString());
                    group.Missions.Add(mission);
                    // Each mission node must hold Rewards with First and Replay objects, parsed
                    // into separate RewardVO instances.
                    mission.FirstReward = JsonUtility.FromJson<RewardVO>(missions[k]["Rewards"]["First"].ToString());
                    mission.ReplayReward = JsonUtility.FromJson<RewardVO>(missions[k]["Rewards"]["Replay"].ToString());
                }
            }
            Cities.Add(city);
        }

        // Saved flags are matched by position, not by id: saved city i, group j, mission k sets
        // Cities[i].MissionGroups[j].Missions[k]. A save with more entries than the levels file
        // throws; a shorter one leaves the rest as parsed.
        if (SavedLevelDataJson != "")
        {
            var savedCities = JSONNode.Parse(SavedLevelDataJson)["Cities"].AsArray;
            for (int i = 0; i < savedCities.Count; i++)
            {
                var savedGroups = savedCities[i]["MissionGroups"].AsArray;
                for (int j = 0; j < savedGroups.Count; j++)
                {
                    var savedMissions = savedGroups[j]["Missions"].AsArray;
                    for (int k = 0; k < savedMissions.Count; k++)
                    {
                        Cities[i].MissionGroups[j].Missions[k].Completed = savedMissions[k].AsBool;
                    }
                }
            }
        }
    }

    public void UpdateActiveDatas()
    {
        if (ActiveCity == null)
        {
            return;
        }
        // Looks the active items up again by id so they refer to objects in the current Cities
        // list; the city is set first because the group search uses ActiveCity. The mission is
        // taken by its Id as an index, and each assignment raises its change event.
        ActiveCity = GetCityWithId(ActiveCity.Id);
        ActiveMissionGroup = GetMissionGroupWithId(ActiveMissionGroup.Id);
        ActiveMission = ActiveMissionGroup.Missions[ActiveMission.Id];
    }

    public void SaveGame()
    {
        // Builds {"Cities":[{"MissionGroups":[{"Missions":[true,false,...]}]}]}, holding only each
        // mission's Completed flag in list order, the shape ParseAllLevels reads back.
        JSONClass JSON = new JSONClass();
        JSONArray citiesArray = new JSONArray();
        JSON.Add("Cities", citiesArray);

        for (int i = 0; i < Cities.Count; i++)
        {
            // add city
            JSONClass city = new JSONClass();
            citiesArray.Add(city);

            // add cities mission groups
            var missionGroups = new JSONArray();
            city.Add("MissionGroups", missionGroups);

            for (int j = 0; j < Cities[i].MissionGroups.Count; j++)
            {
                // add a mission group
                JSONClass missionGroup = new JSONClass();
                missionGroups.Add(missionGroup);

                // add mission group's missions
                var missions = new JSONArray();
                missionGroup.Add("Missions", missions);
                for (int k = 0; k < Cities[i].MissionGroups[j].Missions.Count; k++)
                {
                    // add a mission
                    missions.Add(new JSONData(Cities[i].MissionGroups[j].Missions[k].Completed));
                }

            }
        }
        // Cached too, so a later ParseAllLevels call in this session reapplies the latest flags.
        SavedLevelDataJson = JSON.ToString();
        PlayerPrefs.SetString("LevelSaveData", JSON.ToString());
    }

    private void OnDestroy()
    {
        // Saves whenever this object is destroyed, including on scene unload or quit.
        SaveGame();
    }
}
