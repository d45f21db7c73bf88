/*
 * A mission selection screen that mirrors LevelsManager. Start asks LevelsManager to refresh the
 * selection, draws the current city, group and mission, and then subscribes to its change events.
 * After that, the navigation buttons only call into LevelsManager and the screen redraws through
 * the callbacks. Each city change places a new map to the right of the newest one. Update then
 * slides the newest map to the origin, drags the older maps along, and destroys all but the
 * newest. OnDestroy removes the subscriptions.
 */
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class MissionScreenController : MonoBehaviour
{
    LevelsManager LevelsMngr;

    EnergyManager EnergyMngr;

    public Button CityBack, CityNext, LevelBack, LevelNext, StartBtn, DamageRecommendedBtn;
    public Text CitySelect, LevelHeader, LevelNumberText, MissionDescription, EnergyConsumeText, RewardCoinText, CompletedText;

    public GameObject MapLayer, EnergyBuyPopup, DamageAlertPopup;

    ArrayList Maps = new ArrayList();

    City ActiveCity;
    MissionGroup ActiveMissionGroup;
    Mission ActiveMission;

    public GameObject MissionDetail;
    GameObject LastMap;
    bool TweenMap;

	void Start ()
    {
        LevelsMngr = GameObject.FindGameObjectWithTag("MainScripts").GetComponent<LevelsManager>();
        EnergyMngr = GameObject.FindGameObjectWithTag("MainScripts").GetComponent<EnergyManager>();

        LevelsMngr.UpdateSelectedMission();

        // City and group are set before the mission, because UpdateMission and UpdateButtons read
        // ActiveCity and ActiveMissionGroup.
        UpdateCity(LevelsMngr.ActiveCity);
        UpdateMissionGroup(LevelsMngr.ActiveMissionGroup);
        UpdateMission(LevelsMngr.ActiveMission);

        LevelsMngr.MissionChanged += UpdateMission;
        LevelsMngr.MissionGroupChanged += UpdateMissionGroup;
        LevelsMngr.CityChanged += UpdateCity;
	}

    public void NextCity ()
    {
        LevelsMngr.NextCity();
    }

    public void DamageRecommendedBtnClicked ()
    {
        Instantiate(DamageAlertPopup);
    }

    public void PreviousCity ()
    {
        LevelsMngr.PreviousCity();
    }

    public void NextMission ()
    {
        LevelsMngr.NextMission();
    }

    public void PreviousMission ()
    {
        LevelsMngr.PreviousMission();
    }

    public void ChangeMissionGroup (int id)
    {
        LevelsMngr.ChangeMissionGroup(id);
    }

    void UpdateButtons ()
    {
        // Neighbouring cities are looked up by Id plus or minus one, so city ids are treated as
        // consecutive. A missing neighbour disables its arrow.
        CityNext.interactable = LevelsMngr.GetCityWithId(ActiveCity.Id + 1) != null;
        CityBack.interactable = LevelsMngr.GetCityWithId(ActiveCity.Id - 1) != null;

        // Mission ids act as indexes into the group's list. With 5 missions, id 4 disables Next,
        // because 5 > 5 is false.
        LevelBack.interactable = (ActiveMission.Id > 0);
        LevelNext.interactable = (ActiveMissionGroup.Missions.Count > ActiveMission.Id + 1);

        // The damage warning button shows when the mission's health exceeds the selected weapon's
        // damage.
        DamageRecommendedBtn.gameObject.SetActive(LevelsMngr.ActiveMission.Health > WeaponsManager.Instance.SelectedWeapon.Damage);
    }

    void UpdateCity (City city)
    {
        ActiveCity = city;
        CitySelect.text = ActiveCity.Name;

        // Mission details are hidden only while the city with Id 1 is active.
        MissionDetail.SetActive(ActiveCity.Id != 1);

        GameObject Map = Instantiate(Resources.Load("Maps/" + ActiveCity.Name) as GameObject);
        Map.transform.SetParent(MapLayer.transform);
        // The new map sits 994 units to the right of the previous newest map, or at the origin
        // when the list is empty.
        Map.transform.localPosition = (Maps.Count == 0) ? Vector3.zero : (Maps[Maps.Count-1] as GameObject).transform.localPosition + new Vector3(994, 0, 0);
        Map.transform.localScale = Vector3.one;

        Maps.Add(Map);

        LastMap = Map;
        TweenMap = true;
    }

    void Update ()
    {
        // If Mission Is Completed Or It Is The First Mission Of All
        StartBtn.interactable = (ActiveMission.Id == 0) || (ActiveMissionGroup.Missions[ActiveMission.Id - 1].Completed);

        if (TweenMap)
        {
            // Once the newest map is within 1 unit of the origin, it snaps there and every older
            // map is destroyed.
            if (Vector3.Distance(LastMap.transform.localPosition, Vector3.zero) > 1)
            {
                // A lerp factor of deltaTime*5 closes a fixed share of the remaining gap each
                // frame, so the slide eases out.
                LastMap.transform.localPosition = Vector3.Lerp(LastMap.transform.localPosition, Vector3.zero, Time.deltaTime * 5);

                // Each older map is kept 990 units left of the map after it, so the whole chain
                // follows the newest map.
                for (int i = 0; i < Maps.Count - 1; i++)
                {
                    (Maps[i] as GameObject).transform.localPosition = (Maps[i + 1] as GameObject).transform.localPosition - new Vector3(990, 0, 0);
                }
            }
            else
            {
                TweenMap = false;

                LastMap.transform.localPosition = Vector3.zero;

                while (Maps.Count > 1)
                {
                    GameObject Gobj = (Maps[0] as GameObject);
                    Maps.RemoveAt(0);
                    Destroy(Gobj);
                }
            }
        }
    }

    void UpdateMissionGroup (MissionGroup missionGroup)
    {
        ActiveMissionGroup = missionGroup;
    }

    void UpdateMission (Mission mission)
    {
        ActiveMission = mission;

        LevelHeader.text = ActiveMission.Name;
        MissionDescription.text = ActiveMission.Description;
        LevelNumberText.text = (ActiveMission.Id + 1) + "/" + ActiveMissionGroup.Missions.Count;
        EnergyConsumeText.text = ActiveMission.EnergyConsume.ToString();
        // Uncompleted missions show FirstReward coins, and completed ones show ReplayReward coins.
        RewardCoinText.text = !ActiveMission.Completed ? ActiveMission.FirstReward.Coin.ToString() : ActiveMission.ReplayReward.Coin.ToString();
        // The REWARD key is rewritten on every mission change, so it holds the coins shown for the
        // current selection.
        PlayerPrefs.SetInt("REWARD", int.Parse(RewardCoinText.text));
        CompletedText.gameObject.SetActive(ActiveMission.Completed);

        UpdateButtons();
    }

	public void BackClicked ()
    {
        LoadingScreenManager.LoadScene(2);
        SceneManager.LoadScene("WeaponScreen");
    }

    public void StartGame ()
    {
        // With no energy left, the buy popup opens instead. Otherwise EnergyMngr.PlayGame runs
        // before scene index 4 loads.
        if (EnergyMngr.Energy <= 0)
        {
            Instantiate(EnergyBuyPopup);
        }
        else
        {
            EnergyMngr.PlayGame();
            LoadingScreenManager.LoadScene(4);
        }
    }

    void OnDestroy ()
    {
        // Unsubscribe
        LevelsMngr.MissionChanged -= UpdateMission;
        LevelsMngr.MissionGroupChanged -= UpdateMissionGroup;
        LevelsMngr.CityChanged -= UpdateCity;
    }
}
