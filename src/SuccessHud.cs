/*
 * Fills the success screen with the mission's success message, refreshed on language change, and
 * with reward texts. It also keeps a base coin reward chosen by completion state, which headshot
 * points raise.
 */
using UnityEngine;
using UnityEngine.UI;

public class SuccessHud : MonoBehaviour {
    public Text SuccessMessage;
    public Text RewardText;
    public Text HeadShotRewardText;
    public Text TotalRewardText;

    LevelsManager LevelsMngr;
    int reward;

    void Awake()
    {
        LevelsMngr = GameObject.FindGameObjectWithTag("MainScripts").GetComponent<LevelsManager>() ;
        LanguageManager.Instance.LanguageChanged += UpdateText;
        UpdateText();
        // Completed is read here, so a mission already marked complete pays its ReplayReward
        // coins.
        reward = LevelsMngr.ActiveMission.Completed? LevelsMngr.ActiveMission.ReplayReward.Coin: LevelsMngr.ActiveMission.FirstReward.Coin;
        // Both texts start from the stored REWARD value, which is 0 when unset; UpdateHeadshot
        // later replaces the total with reward plus points.
        RewardText.text = PlayerPrefs.GetInt("REWARD").ToString();
        TotalRewardText.text = PlayerPrefs.GetInt("REWARD").ToString();
    }

    void UpdateText()
    {
        SuccessMessage.text = LevelsMngr.ActiveMission.SuccessMessage;
    }

    public int GetTotalReward()
    {
        return reward;
    }

    /// <summary>
    /// Adds headshot points to the reward and shows the new total.
    /// </summary>
    public void UpdateHeadshot(int point)
    {
        reward += point;
        TotalRewardText.text = reward.ToString();
    }

    void OnDestroy()
    {
        LanguageManager.Instance.LanguageChanged -= UpdateText;
    }
}
