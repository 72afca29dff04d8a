/*
 * Shows the active mission's fail message from LevelsManager, set in Awake and refreshed on every
 * language change until OnDestroy removes the handler.
 */
using UnityEngine;
using UnityEngine.UI;

public class FailHud : MonoBehaviour
{
    public Text FailMessage,FailReasonText;
    LevelsManager LevelsMngr;
    void Awake ()
    {
        // Requires an object tagged MainScripts that carries a LevelsManager.
        LevelsMngr = GameObject.FindGameObjectWithTag("MainScripts").GetComponent<LevelsManager>();
        LanguageManager.Instance.LanguageChanged += UpdateText;
        UpdateText();
    }

    void UpdateText()
    {
        FailMessage.text = LevelsMngr.ActiveMission.FailMessage;
    }

    private void OnDestroy()
    {
        LanguageManager.Instance.LanguageChanged -= UpdateText;
    }
}
