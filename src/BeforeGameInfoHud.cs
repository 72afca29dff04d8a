/*
 * Fills the pre-mission HUD with the active mission's goal, description and name. It refreshes
 * them on every language change until OnDestroy removes the handler.
 */
using UnityEngine;
using UnityEngine.UI;

public class BeforeGameInfoHud : MonoBehaviour
{
    public Text SumText, DescriptionText,MainHeader;
    LevelsManager LevelsMngr;

    // Use this for initialization
    void Start ()
    {
        LevelsMngr = GameObject.FindGameObjectWithTag("MainScripts").GetComponent<LevelsManager>();
        LanguageManager.Instance.LanguageChanged += UpdateText;
        // Called directly once, because the subscription alone would leave the texts empty until
        // the first language change.
        UpdateText();
	}

    void UpdateText()
    {
        SumText.text = LevelsMngr.ActiveMission.Goal;        
            DescriptionText.text = LevelsMngr.ActiveMission.Description;
            MainHeader.text = LevelsMngr.ActiveMission.Name;        
    }

    private void OnDestroy()
    {
        LanguageManager.Instance.LanguageChanged -= UpdateText;
    }
}
