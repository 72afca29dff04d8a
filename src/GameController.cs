/*
 * Builds a mission scene. Awake instantiates the level prefab for the active city, mission group
 * and mission, then moves the player onto the level's PlayerPos marker. Start runs after every
 * Awake. It turns each TargetData marker into a target body with its own material and keeps the
 * remaining materials for ordinary citizens. It then fills the initial spawn points and spawns a
 * citizen at a random spawn point every five seconds.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{
    private GameObject[] SpawnPoints;
    private GameObject[] InitialSpawnPoints;
    GameObject[] Targets;
    GameObject Player;
    GameObject PlayerPos;
    public Material[] Materials;
    private Material[] CitizenMaterials;

    void Awake()
    {
        var levelManager = GameObject.FindGameObjectWithTag("MainScripts").GetComponent<LevelsManager>();
        // The resource path is Levels/<city id>/<group id>/<mission id>; the tagged spawn, player
        // and marker lookups below find the level's objects because it is instantiated first.
        GameObject level = Resources.Load("Levels/" + levelManager.ActiveCity.Id + "/" + levelManager.ActiveMissionGroup.Id + "/" + levelManager.ActiveMission.Id) as GameObject;
        Instantiate(level);

        SpawnPoints = GameObject.FindGameObjectsWithTag("Spawn");
        Player = GameObject.FindGameObjectWithTag("Player");
        PlayerPos = GameObject.FindGameObjectWithTag("PlayerPos");
        Player.transform.position = PlayerPos.transform.position;
        Player.transform.rotation = PlayerPos.transform.rotation;

        InitialSpawnPoints = GameObject.FindGameObjectsWithTag("InitialS");
    }

    void Start()
    {
        Targets = GameObject.FindGameObjectsWithTag("TargetData");
        GameObject newTarget;

        // Each target's material slot is set to null once used, so the citizen pool built below
        // never reuses a target's look.
        for (int i = 0; i < Targets.Length; i++)
        {
            newTarget = Instantiate(Resources.Load("Citizen/tall-l") as GameObject);
            newTarget.tag = "Target";
            Targets[i].GetComponent<TargetScript>().SetTargetObject(newTarget);

            int index = Targets[i].GetComponent<TargetScript>().MaterialIndex;

            newTarget.GetComponent<Citizen>().SetMaterial(Materials[index]);
            Materials[index] = null;
        }

        // e.g. six materials with targets on indexes 1 and 4 give a CitizenMaterials of materials
        // 0, 2, 3 and 5; this size assumes every target uses a different index.
        CitizenMaterials = new Material[Materials.Length - Targets.Length];

        int j = 0;
        for (int i = 0; i < CitizenMaterials.Length; i++)
        {
            // Skips the slots nulled for targets, copying the remaining materials in their
            // original order.
            while (Materials[j] == null)
            {
                j++;
            }
            CitizenMaterials[i] = Materials[j];
            j++;
        }

        for (int i = 0; i < InitialSpawnPoints.Length; i++)
        {
            CreateCitizen(InitialSpawnPoints[i].transform.position);
        }

        // Spawn is invoked by name, first after 5 seconds and then every 5 seconds.
        InvokeRepeating("Spawn", 5.0f, 5.0f);
    }

    private void Spawn()
    {
        var randomPos = Random.Range(0, SpawnPoints.Length);
        CreateCitizen(SpawnPoints[randomPos].GetComponent<Transform>().position);
    }

    void CreateCitizen(Vector3 pos)
    {
        GameObject newCitizen = Instantiate(Resources.Load("Citizen/tall-l") as GameObject);

        newCitizen.transform.position = pos;

        // Random.Range with ints excludes the upper bound, so every pool index can be chosen and
        // none past the end.
        var randomPos = Random.Range(0, CitizenMaterials.Length);
        newCitizen.GetComponent<Citizen>().SetMaterial(CitizenMaterials[randomPos]);

        newCitizen.SetActive(true);
    }

    void Update()
    {

    }
}
