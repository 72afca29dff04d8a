/*
 * Localizes its Text by looking up Id in the active language's word table, at start and after each
 * language change. A missing key makes the dictionary indexer throw KeyNotFoundException.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageItem : MonoBehaviour
{
    public string Id;

    // Use this for initialization
    void Start ()
    {
        UpdateText();
        LanguageManager.Instance.LanguageChanged += UpdateText;
    }

    void UpdateText()
    {
        gameObject.GetComponent<Text>().text = LanguageManager.Instance.ActiveLanguage.Words[Id];
    }

    private void OnDestroy()
    {
        LanguageManager.Instance.LanguageChanged -= UpdateText;
    }
}
