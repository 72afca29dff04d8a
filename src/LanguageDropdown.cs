/*
 * Builds a dropdown from LanguageManager.Languages in list order, so each option index equals its
 * list index, and selects the active language. When the user picks an option, the Id at that index
 * is passed to ChangeLanguage, which applies and saves it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LanguageDropdown : MonoBehaviour
{
    public delegate void ValueChanged();
    public event ValueChanged LanguageChanged;

    
    Dropdown dropdown;

    // Use this for initialization
    void Start()
    {
        dropdown = gameObject.GetComponent<Dropdown>();

        List<Dropdown.OptionData> options = new List<Dropdown.OptionData>();

        int n = LanguageManager.Instance.Languages.Count;
        for (int i = 0; i < n; i++)
            options.Add(new Dropdown.OptionData(LanguageManager.Instance.Languages[i].Name));

        dropdown.AddOptions(options);

        // Set before the listener is added, so showing the current language does not trigger
        // ChangeLanguage.
        dropdown.value = LanguageManager.Instance.GetIndexOfLanguage();

        //Call a function when you change the Dropdown's option and pass an int parameter
        dropdown.onValueChanged.AddListener(delegate {
            myDropdownValueChangedHandler(dropdown);
        });
    }

    void myDropdownValueChangedHandler(Dropdown target)
    {
        LanguageManager.Instance.ChangeLanguage(LanguageManager.Instance.Languages[target.value].Id);
    }
}
