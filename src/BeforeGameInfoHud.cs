/*
 * Fills the pre-mission screen with the active mission's name, description and goal from
 * LevelsManager, and fills it again on each language change.
 */
using UnityEngine;
using UnityEngine.UI;

public class BeforeGameInfoHud : MonoBehaviour {
    public Text SumText;
    public Text DescriptionText;
    public Text MainHeader;
    LevelsManager LevelsMngr;

    void Start()
    {
        LevelsMngr = GameObject.FindGameObjectWithTag("MainScripts").GetComponent<LevelsManager>();
        LanguageManager.Instance.LanguageChanged += UpdateText;
        UpdateText();

    }

    void UpdateText()
    {
        SumText.text = LevelsMngr.ActiveMission.Goal;
        DescriptionText.text = LevelsMngr.ActiveMission.Description;
        MainHeader.text = LevelsMngr.ActiveMission.Name;
    }

    /// <summary>
    /// Unsubscribes so the LanguageManager singleton stops calling UpdateText on this destroyed
    /// HUD.
    /// </summary>
    void OnDestroy()
    {
        LanguageManager.Instance.LanguageChanged -= UpdateText;
    }
}
