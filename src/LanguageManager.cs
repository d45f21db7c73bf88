/*
 * Loads the language list and picks the saved language, or the first one. ChangeLanguage saves the
 * new id and raises LanguageChanged, which LevelsManager uses to reload its cities.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// Holds the languages from Resources "Languages" and the active one, saved under "LANGUAGE".
/// </summary>
public class LanguageManager : MonoBehaviour
{
    public static LanguageManager Instance;

    public delegate void LanguageDelegate();
    public event LanguageDelegate LanguageChanged;

    public List<Language> Languages;
    public Language ActiveLanguage;

    void Awake()
    {
        Instance = this;
        Languages = JsonConvert.DeserializeObject<List<Language>>((Resources.Load("Languages") as TextAsset).text);
        // With nothing saved, the default is the first language's id.
        int id = PlayerPrefs.GetInt("LANGUAGE", Languages[0].Id);
        // An unknown saved id also falls back to the first language.
        ActiveLanguage = Languages.Find(l => l.Id == id) ?? Languages[0];
    }

    public int GetIndexOfLanguage()
    {
        return Languages.IndexOf(ActiveLanguage);
    }

    public void ChangeLanguage(int id)
    {
        ActiveLanguage = Languages.Find(l => l.Id == id);
        PlayerPrefs.SetInt("LANGUAGE", id);
        if (LanguageChanged != null)
            LanguageChanged();
    }
}
