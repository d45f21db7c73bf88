/*
 * Keeps the selected city, mission group and mission, starting from the first of each. Completion
 * is saved per mission in PlayerPrefs, and a group counts as complete when all its missions are.
 * The city file depends on the active language, so a language change reloads it and finds the
 * selection again by id. Changes raise CityChanged, MissionGroupChanged and MissionChanged for
 * listeners.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// Loads the cities of the active language, keeps each mission's completion in PlayerPrefs and
/// tracks the selected city, mission group and mission.
/// </summary>
public class LevelsManager : MonoBehaviour
{
    public static LevelsManager Instance;

    public delegate void CityDelegate(City c);
    public event CityDelegate CityChanged;
    public delegate void MissionGroupDelegate(MissionGroup g);
    public event MissionGroupDelegate MissionGroupChanged;
    public delegate void MissionDelegate(Mission m);
    public event MissionDelegate MissionChanged;

    public List<City> Cities;
    public City ActiveCity;
    public MissionGroup ActiveMissionGroup;
    public Mission ActiveMission;

    void Awake()
    {
        Instance = this;
        LoadCities();
        ActiveCity = Cities[0];
        ActiveMissionGroup = ActiveCity.MissionGroups[0];
        ActiveMission = ActiveMissionGroup.Missions[0];
        // The handler is attached after the first load, so only later language changes trigger a
        // reload.
        LanguageManager.Instance.LanguageChanged += LanguageChanged;
    }

    void LoadCities()
    {
        // The file name comes from the active language, so LanguageManager.Instance must already
        // be set.
        Cities = JsonConvert.DeserializeObject<List<City>>((Resources.Load(LanguageManager.Instance.ActiveLanguage.LevelJsonName) as TextAsset).text);
        foreach (City city in Cities)
        {
            foreach (MissionGroup group in city.MissionGroups)
            {
                foreach (Mission mission in group.Missions)
                    mission.Completed = PlayerPrefs.GetInt(Key(city, group, mission), 0) == 1;
                // TrueForAll returns true for an empty group.
                group.Completed = group.Missions.TrueForAll(m => m.Completed);
            }
        }
    }

    string Key(City city, MissionGroup group, Mission mission)
    {
        return "MISSION_" + city.Id + "_" + group.Id + "_" + mission.Id;
    }

    void LanguageChanged()
    {
        // The ids are saved before the reload because LoadCities replaces every City, MissionGroup
        // and Mission object.
        int groupId = ActiveMissionGroup.Id, missionId = ActiveMission.Id;
        LoadCities();
        ActiveCity = GetCityWithId(ActiveCity.Id);
        ActiveMissionGroup = ActiveCity.MissionGroups.Find(g => g.Id == groupId);
        ActiveMission = ActiveMissionGroup.Missions.Find(m => m.Id == missionId);
        // A language change raises the group and mission events but not CityChanged.
        OnMissionGroupChanged();
        OnMissionChanged();
    }

    public City GetCityWithId(int id)
    {
        return Cities.Find(c => c.Id == id);
    }

    public void NextCity()
    {
        // Moves by id, so from city 0 it asks for id 1; if no city has that id, ChangeCity returns
        // with nothing changed.
        ChangeCity(ActiveCity.Id + 1);
    }

    public void PreviousCity()
    {
        ChangeCity(ActiveCity.Id - 1);
    }

    void ChangeCity(int id)
    {
        City city = GetCityWithId(id);
        if (city == null)
            return;
        ActiveCity = city;
        ActiveMissionGroup = city.MissionGroups[0];
        ActiveMission = ActiveMissionGroup.Missions[0];
        if (CityChanged != null)
            CityChanged(ActiveCity);
        OnMissionGroupChanged();
        OnMissionChanged();
    }

    public void NextMission()
    {
        // Moves by position within the active group; stepping back from the first mission gives
        // -1, which ChangeMission ignores.
        ChangeMission(ActiveMissionGroup.Missions.IndexOf(ActiveMission) + 1);
    }

    public void PreviousMission()
    {
        ChangeMission(ActiveMissionGroup.Missions.IndexOf(ActiveMission) - 1);
    }

    void ChangeMission(int index)
    {
        if (index < 0 || index >= ActiveMissionGroup.Missions.Count)
            return;
        ActiveMission = ActiveMissionGroup.Missions[index];
        OnMissionChanged();
    }

    public void ChangeMissionGroup(int id)
    {
        ActiveMissionGroup = ActiveCity.MissionGroups.Find(g => g.Id == id);
        // Selects the first incomplete mission, or the first mission when all are done.
        ActiveMission = ActiveMissionGroup.Missions.Find(m => !m.Completed) ?? ActiveMissionGroup.Missions[0];
        OnMissionGroupChanged();
        OnMissionChanged();
    }

    /// <summary>
    /// Selects the first mission of the active group not yet completed; keeps the selection when
    /// all are completed.
    /// </summary>
    public void UpdateSelectedMission()
    {
        ActiveMission = ActiveMissionGroup.Missions.Find(m => !m.Completed) ?? ActiveMission;
    }

    public void CompleteActiveMission()
    {
        ActiveMission.Completed = true;
        // Saves completion right away, then recomputes the group's flag from all its missions.
        PlayerPrefs.SetInt(Key(ActiveCity, ActiveMissionGroup, ActiveMission), 1);
        ActiveMissionGroup.Completed = ActiveMissionGroup.Missions.TrueForAll(m => m.Completed);
    }

    void OnMissionGroupChanged()
    {
        if (MissionGroupChanged != null)
            MissionGroupChanged(ActiveMissionGroup);
    }

    void OnMissionChanged()
    {
        if (MissionChanged != null)
            MissionChanged(ActiveMission);
    }
}
