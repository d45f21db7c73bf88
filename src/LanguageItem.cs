/*
 * Shows the active language's word for Id in this object's Text and updates it on each language
 * change.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageItem : MonoBehaviour {
    public string Id;
	
    void Start () {

        UpdateText();
		LanguageManager.Instance.LanguageChanged += UpdateText;

	}
	
	void UpdateText()
	{
		// Throws KeyNotFoundException if Id is missing from Words.
		gameObject.GetComponent<Text> ().text = LanguageManager.Instance.ActiveLanguage.Words[Id];
	}

	void OnDestroy()
	{
		LanguageManager.Instance.LanguageChanged -= UpdateText;
	}
}
