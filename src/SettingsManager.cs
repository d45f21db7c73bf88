using UnityEngine;

/// <summary>
/// Holds the blood setting, saved in PlayerPrefs under "BLOOD"; off by default, as the settings
/// slider starts at 0.
/// </summary>
public class SettingsManager : MonoBehaviour
{
    public static bool IS_BLOOD_ACTIVE;

    void Awake()
    {
        IS_BLOOD_ACTIVE = PlayerPrefs.GetInt("BLOOD", 0) == 1;
    }

    public static void SetBloodStatus(bool active)
    {
        IS_BLOOD_ACTIVE = active;
        PlayerPrefs.SetInt("BLOOD", active ? 1 : 0);
    }
}
