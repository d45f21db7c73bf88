using UnityEngine;

/// <summary>
/// Runs one play of a mission: the before-game panel, the play HUD, reloading, the bullet cam and
/// the single success or fail at the end.
/// </summary>
public class PlayScreenController : MonoBehaviour
{
    public bool IsGameStarted;
    public bool IsReloading;

    public GameObject BeforeGamePanel, PlayHud, SucceedPanel, FailPanel;
    public AudioSource[] RadioSuccess;
    public PlayerLook PlayerLookCtrl;

    bool IsEnded;

    void Awake()
    {
        // The panels are built active so their own Awake runs with the scene.
        SucceedPanel.SetActive(false);
        FailPanel.SetActive(false);
        PlayHud.SetActive(false);
        BeforeGamePanel.SetActive(true);
    }

    public void StartGame()
    {
        BeforeGamePanel.SetActive(false);
        PlayHud.SetActive(true);
        IsGameStarted = true;
    }

    public void ReloadStarted()
    {
        IsReloading = true;
    }

    public void ReloadFinished()
    {
        IsReloading = false;
    }

    public bool IsThereAnyTargetAlive()
    {
        foreach (GameObject target in GameObject.FindGameObjectsWithTag("Target"))
        {
            if (!target.GetComponent<Citizen>().IsDead)
                return true;
        }
        return false;
    }

    public void FailedMission(Enums.GameOverType type)
    {
        if (IsEnded)
            return;
        IsEnded = true;
        IsGameStarted = false;
        FailPanel.SetActive(true);
        FailPanel.GetComponent<FailHud>().FailReasonText.text = LanguageManager.Instance.ActiveLanguage.Words[type.ToString()];
    }

    public void BulletCamActivated()
    {
        PlayHud.SetActive(false);
        PlayerLookCtrl.LockMove(true);
    }

    /// <summary>
    /// Called by name through Invoke once the bullet cam shot is over; a play not already failed
    /// ends in success here.
    /// </summary>
    public void BulletCamDeactivated()
    {
        GameObject.FindGameObjectWithTag("BulletCam").GetComponent<Camera>().enabled = false;
        CreateBullet.Instance.DisableBulletBlur();
        PlayHud.SetActive(true);
        PlayerLookCtrl.LockMove(false);

        if (IsEnded)
            return;
        IsEnded = true;
        IsGameStarted = false;
        SucceedPanel.SetActive(true);

        GameObject mainScripts = GameObject.FindGameObjectWithTag("MainScripts");
        Mission mission = LevelsManager.Instance.ActiveMission;
        mainScripts.GetComponent<CoinManager>().Coin += SucceedPanel.GetComponent<SuccessHud>().GetTotalReward();
        mainScripts.GetComponent<EnergyManager>().Energy += mission.Completed ? mission.ReplayReward.Energy : mission.FirstReward.Energy;
        LevelsManager.Instance.CompleteActiveMission();
    }

    public void ContinueClicked()
    {
        GameObject.FindGameObjectWithTag("MainScripts").GetComponent<ScreenManager>().ChangeScreen(3);
    }
}
