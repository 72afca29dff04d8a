/*
 * Loads every language from the languages JSON resource and keeps one as ActiveLanguage, exposing
 * itself through the static Instance set in Awake. Selecting a language reloads level data through
 * LevelsManager with that language's level file name, then raises LanguageChanged, to which text
 * components subscribe. The chosen id is saved under Language in PlayerPrefs and restored on the
 * next Awake, defaulting to 0.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class LanguageManager : MonoBehaviour
{
    public delegate void LangDelegate();
    public event LangDelegate LanguageChanged;

    public List<Language> Languages = new List<Language>();
    
    public Language ActiveLanguage;

    public static LanguageManager Instance;

    void Awake()
    {
        Instance = this;
        ParseAllLanguages();        
        SetLanguage(PlayerPrefs.GetInt("Language", 0));
    }

    void Start()
    {
        // Repeats the level load, because LevelsManager.Instance may not be set yet during this
        // Awake, in which case UpdateLevelData returns without loading.
        UpdateLevelData();
    }

    void UpdateLevelData()
    {
        if (LevelsManager.Instance == null)
            return;
        LevelsManager.Instance.ParseAllLevels(ActiveLanguage.LevelJsonName);
        LevelsManager.Instance.UpdateActiveDatas();
    }

    bool SetLanguage(int id)
    {
        int n = Languages.Count;

        for (int i = 0; i < n; i++)
        {
            if (Languages[i].Id == id)
            {
                // An id matching no entry returns false and leaves ActiveLanguage unchanged, which
                // is null if nothing has been selected yet.
                ActiveLanguage = Languages[i];
                UpdateLevelData();
                UpdateUI();
                return true;
            }
        }

        return false;
    }

    void UpdateUI()
    {
        if (LanguageChanged != null)
        {
            LanguageChanged();
        }
    }

    public void ChangeLanguage(int id)
    {
        bool changeLanguage = SetLanguage(id);

        if (changeLanguage)
        {
            // Only an id that was applied successfully is saved, so an unknown id is never
            // restored on the next start.
            PlayerPrefs.SetInt("Language", id);
        }
    }

    public int GetIndexOfLanguage()
    {
        int n = Languages.Count;

        for (int i = 0; i < n; i++)
        {
            if (Languages[i].Id == ActiveLanguage.Id)
            {
                return i;
            }
        }
        // Falls back to the first entry when the active id is not in the list.
        return 0;
    }

    void ParseAllLanguages()
    {
        Language newLanguage;
        // Expects an object whose Languages array holds entries with LevelJsonName, Name, Id and a
        // Words object mapping text id to text.
        JSONArray languages = JSONNode.Parse(Resources.Load<TextAsset>("languages").text)["Languages"].AsArray;

        int n = languages.Count;

        for (int i = 0; i < n; i++)
        {
            newLanguage = new Language();

            newLanguage.LevelJsonName = languages[i]["LevelJsonName"].Value;

            newLanguage.Name = languages[i]["Name"].Value;
            
            newLanguage.Id = languages[i]["Id"].AsInt;

            JSONClass words = languages[i]["Words"].AsObject;

            newLanguage.Words = new Dictionary<string, string>();

            foreach (KeyValuePair<string, JSONNode> kvp in words)
            {
                newLanguage.Words.Add(kvp.Key, kvp.Value.Value);
            }

            Languages.Add(newLanguage);
        }
    }
}
