/*
 * Fills the mission success HUD. The message follows the active language. The coin reward is the
 * replay reward if the mission is already marked completed, otherwise the first-time reward.
 * UpdateHeadshot sets the headshot bonus, and the displayed total, also returned by
 * GetTotalReward, is reward plus headshot: for example, 100 + 20 = 120.
 */
using UnityEngine;
using UnityEngine.UI;

public class SuccessHud : MonoBehaviour
{
    public Text SuccessMessage,RewardText,HeadShotRewardText,TotalRewardText;
    LevelsManager LevelsMngr;

    int reward, headshot;

    void Awake ()
    {
        Debug.Log("awaked");
        LevelsMngr = GameObject.FindGameObjectWithTag("MainScripts").GetComponent<LevelsManager>();
        LanguageManager.Instance.LanguageChanged += UpdateText;
        UpdateText();
        // Read once in Awake, so the choice reflects the Completed flag at the moment the HUD
        // appears.
        reward = LevelsMngr.ActiveMission.Completed ? LevelsMngr.ActiveMission.ReplayReward.Coin : LevelsMngr.ActiveMission.FirstReward.Coin;
        RewardText.text = reward.ToString();
        HeadShotRewardText.text = "0";
        TotalRewardText.text = reward.ToString();

    }

    void UpdateText()
    {
        SuccessMessage.text = LevelsMngr.ActiveMission.SuccessMessage;
    }

    public int GetTotalReward()
    {
        return reward + headshot;
    }

    public void UpdateHeadshot(int point)
    {
        headshot = point;
        HeadShotRewardText.text = point.ToString();
        TotalRewardText.text = (reward + point).ToString();
    }

    private void OnDestroy()
    {
        LanguageManager.Instance.LanguageChanged -= UpdateText;
    }
}
