/*
 * Loads weapon definitions and their upgrade levels from the weapons resource, merges the player's
 * saved upgrade levels and purchase flags, and keeps the selected weapon. Awake reads the save,
 * parses, then selects by the stored name. Each purchase rewrites the whole UserUpgrades entry
 * through CreateWeaponDataJson, which stores six upgrade kinds per weapon, keyed by name.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class WeaponsManager : MonoBehaviour
{
    public static WeaponsManager Instance;

    public List<Weapon> AllWeapons = new List<Weapon>();
    public Weapon SelectedWeapon;

    private string SavedUserUpgrades;
    private string SelectedWeaponName;

    void Awake()
    {
        Instance = this;

        // CreateWeaponDataJson runs here before any weapon is loaded, so the default is a Weapons
        // array with no entries and nothing saved is applied on a first run.
        SavedUserUpgrades = PlayerPrefs.GetString("UserUpgrades", CreateWeaponDataJson());
        SelectedWeaponName = PlayerPrefs.GetString("SelectedWeaponName", "Dragunov SVD");

        ParseAllWeapons();

        SelectWeapon(SelectedWeaponName);

    }

    public void UpgradePurchased(WeaponUpgrade upgrade)
    {
        // The indexer adds or replaces the level for upgrade.Type on SelectedWeapon, then every
        // weapon's data is saved again.
        SelectedWeapon.UpgradeLevels[upgrade.Type] = upgrade.Level;
        PlayerPrefs.SetString("UserUpgrades", CreateWeaponDataJson());
    }

    public void WeaponPurchased(string name)
    {
        // Unknown names do nothing; otherwise the weapon is marked bought, saved, and becomes the
        // selected weapon.
        var weapon = GetWeaponWithName(name);
        if (weapon == null)
        {
            return;
        }
        weapon.Purchased = true;
        PlayerPrefs.SetString("UserUpgrades", CreateWeaponDataJson());
        SelectedWeapon = weapon;
        PlayerPrefs.SetString("SelectedWeaponName", name);
    }

    public void SelectWeapon(string name)
    {
        // If no weapon has that name, SelectedWeapon and the stored name stay unchanged.
        var weapon = GetWeaponWithName(name);
        if (weapon == null)
        {
            return;
        }
        SelectedWeapon = weapon;
        PlayerPrefs.SetString("SelectedWeaponName", name);
    } 

    private void ParseAllWeapons()
    {
        // Reads the saved upgrades first so they can be merged as each definition is parsed.
        var _upgrades = JSONNode.Parse(SavedUserUpgrades)["Weapons"].AsArray;

        // Keyed by weapon name; Dictionary.Add throws if the save lists one name twice.
        Dictionary<string, UpgradeLevelParseHelper> savedWeaponUpgrades = new Dictionary<string, UpgradeLevelParseHelper>();
        for (int i = 0; i < _upgrades.Count; i++)
        {
            savedWeaponUpgrades.Add(_upgrades[i]["Name"], JsonUtility.FromJson<UpgradeLevelParseHelper>(_upgrades[i].ToString()));
        }

        string jsonstr = Resources.Load<TextAsset>("weapons").text;

        JSONNode parsedJson = JSONNode.Parse(jsonstr);
        var _weapons = parsedJson["Weapons"].AsArray;
        for (int i = 0; i < _weapons.Count; i++)
        {
            Weapon _weapon = JsonUtility.FromJson<Weapon>(_weapons[i].ToString());
            _weapon.WeaponUpgrades = new Dictionary<Enums.Upgrade, Dictionary<int, WeaponUpgrade>>();
            var weaponUpgrades = _weapons[i]["Upgrades"].AsArray;
            // Upgrades are grouped by type, then by level; a repeated level for the same type
            // throws on Add.
            for (int j = 0; j < weaponUpgrades.Count; j++)
            {
                WeaponUpgrade upgrade = JsonUtility.FromJson<WeaponUpgrade>(weaponUpgrades[j].ToString());

                if (!_weapon.WeaponUpgrades.ContainsKey(upgrade.Type))
                {
                    Dictionary<int, WeaponUpgrade> levels = new Dictionary<int, WeaponUpgrade>();
                    _weapon.WeaponUpgrades.Add(upgrade.Type, levels);
                }

                _weapon.WeaponUpgrades[upgrade.Type].Add(upgrade.Level, upgrade);
            }
            
            // Only weapons found in the save get levels and Purchased from it, and only the six
            // kinds CreateWeaponDataJson stores; weapons missing from the save keep the values
            // they were parsed with.
            if (savedWeaponUpgrades.ContainsKey(_weapon.Name))
            {
                _weapon.UpgradeLevels = new Dictionary<Enums.Upgrade, int>();
                _weapon.UpgradeLevels.Add(Enums.Upgrade.Ammo, savedWeaponUpgrades[_weapon.Name].Ammo);
                _weapon.UpgradeLevels.Add(Enums.Upgrade.Body, savedWeaponUpgrades[_weapon.Name].Body);
                _weapon.UpgradeLevels.Add(Enums.Upgrade.Clip, savedWeaponUpgrades[_weapon.Name].Clip);
                _weapon.UpgradeLevels.Add(Enums.Upgrade.Grip, savedWeaponUpgrades[_weapon.Name].Grip);
                _weapon.UpgradeLevels.Add(Enums.Upgrade.Muzzle, savedWeaponUpgrades[_weapon.Name].Muzzle);
                _weapon.UpgradeLevels.Add(Enums.Upgrade.Scope, savedWeaponUpgrades[_weapon.Name].Scope);
                _weapon.Purchased = savedWeaponUpgrades[_weapon.Name].Purchased;
            }
            
            AllWeapons.Add(_weapon);
        }
        // Rewrites the save from the merged data, which also gives any weapon whose UpgradeLevels
        // is still null zero levels.
        PlayerPrefs.SetString("UserUpgrades", CreateWeaponDataJson());
    }

    

    public string CreateWeaponDataJson()
    {
        JSONClass JSON = new JSONClass();
        JSONArray weaponsArray = new JSONArray();
        JSON.Add("Weapons", weaponsArray);

        for (int i = 0; i < AllWeapons.Count; i++)
        {
            JSONClass weaponJSON = new JSONClass();

            weaponJSON.Add("Name", new JSONData(AllWeapons[i].Name));

            // Fills all six stored kinds with level 0 when a weapon has no level map yet; a map
            // missing one of the six makes the lookups below throw.
            if (AllWeapons[i].UpgradeLevels == null)
            {
                AllWeapons[i].UpgradeLevels = new Dictionary<Enums.Upgrade, int>();
                AllWeapons[i].UpgradeLevels.Add(Enums.Upgrade.Ammo, 0);
                AllWeapons[i].UpgradeLevels.Add(Enums.Upgrade.Body, 0);
                AllWeapons[i].UpgradeLevels.Add(Enums.Upgrade.Clip, 0);
                AllWeapons[i].UpgradeLevels.Add(Enums.Upgrade.Grip, 0);
                AllWeapons[i].UpgradeLevels.Add(Enums.Upgrade.Muzzle, 0);
                AllWeapons[i].UpgradeLevels.Add(Enums.Upgrade.Scope, 0);
            }

            // Each kind is written under its enum name, such as "Ammo", matching the field names
            // UpgradeLevelParseHelper reads back through JsonUtility.
            weaponJSON.Add(Enums.Upgrade.Ammo.ToString(), new JSONData(AllWeapons[i].UpgradeLevels[Enums.Upgrade.Ammo]));
            weaponJSON.Add(Enums.Upgrade.Body.ToString(), new JSONData(AllWeapons[i].UpgradeLevels[Enums.Upgrade.Body]));
            weaponJSON.Add(Enums.Upgrade.Clip.ToString(), new JSONData(AllWeapons[i].UpgradeLevels[Enums.Upgrade.Clip]));
            weaponJSON.Add(Enums.Upgrade.Grip.ToString(), new JSONData(AllWeapons[i].UpgradeLevels[Enums.Upgrade.Grip]));
            weaponJSON.Add(Enums.Upgrade.Muzzle.ToString(), new JSONData(AllWeapons[i].UpgradeLevels[Enums.Upgrade.Muzzle]));
            weaponJSON.Add(Enums.Upgrade.Scope.ToString(), new JSONData(AllWeapons[i].UpgradeLevels[Enums.Upgrade.Scope]));

            weaponJSON.Add("Purchased", new JSONData(AllWeapons[i].Purchased));

            weaponsArray.Add(weaponJSON);
        }

        Debug.Log(JSON.ToString());

        return JSON.ToString();
    }


    /// <summary>
    /// Linear search by exact name; returns the first match or null.
    /// </summary>
    public Weapon GetWeaponWithName(string name)
    {
        for (int i = 0; i < AllWeapons.Count; i++)
        {
            if (AllWeapons[i].Name == name)
            {
                return AllWeapons[i];
            }
        }
        return null;
    }

    private void CreateWeaponJson()
    {
        // Builds a sample weapon, round-trips it through JsonUtility.ToJson and FromJson, and logs
        // the JSON and BaseClipSize.
        Weapon _weapon = new Weapon
        {
            Name = "SVD",
            Price = 1000,
            PriceType = Enums.CoinType.Diamond,
            BaseClipSize = 5,
            BaseDamage = 100,
            BaseMaxZoom = 4,
            BaseRange = 1000,
            BaseReloadTime = 3.5f,
            BaseStability = 30
        };

        string jsonWeapon = JsonUtility.ToJson(_weapon);

        Debug.Log(jsonWeapon);

        Weapon _newWeaponWithFromJson = JsonUtility.FromJson<Weapon>(jsonWeapon);

        Debug.Log(_newWeaponWithFromJson.BaseClipSize);
    }

    private void GetWeaponUpgradeJson()
    {
        // Same round-trip for one upgrade, logging the JSON and ClipSize.
        WeaponUpgrade _upgrade = new WeaponUpgrade
        {
            ClipSize = 1,
            Damage = 10,
            MaxZoom = 2,
            Range = 100,
            ReloadTime = 0.3f,
            Stability = 10,
            Type = Enums.Upgrade.Ammo,
            Level = 1
        };

        string json = JsonUtility.ToJson(_upgrade);

        Debug.Log(json);

        WeaponUpgrade _newUpgradeWithFromJson = JsonUtility.FromJson<WeaponUpgrade>(json);

        Debug.Log(_newUpgradeWithFromJson.ClipSize);
    }
}
