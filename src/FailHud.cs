/*
 * Shows the active mission's fail message on the failure screen and writes it again whenever
 * LanguageManager reports a language change.
 */
using UnityEngine;
using UnityEngine.UI;

public class FailHud : MonoBehaviour {
    public Text FailMessage;
    public Text FailReasonText;

    LevelsManager LevelsMngr;

    void Awake ()
	{
        LevelsMngr = GameObject.FindGameObjectWithTag("MainScripts").GetComponent<LevelsManager>();
        LanguageManager.Instance.LanguageChanged += UpdateText;
        UpdateText();
    }
	
	void UpdateText()
	{
        FailMessage.text = LevelsMngr.ActiveMission.FailMessage;
	}

	void OnDestroy()
	{
		LanguageManager.Instance.LanguageChanged -= UpdateText;
	}
}
