/*
 * Handlers for the main menu. Start opens the bottom menu animator and hides the back button. The
 * buttons spawn popups, open external pages, show ads through AdmobManager, or move on to the
 * weapon screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using DG.Tweening;

public class MainMenuController : MonoBehaviour
{
    public Animator BottomMenuAC;

    public GameObject SettingsPopup, StorePopup, BackBtn;

    EnergyManager EnergyMngr;

    void Start ()
    {
        EnergyMngr = GameObject.FindGameObjectWithTag("MainScripts").GetComponent<EnergyManager>();

        // Setting IsOpen to true drives the bottom menu into its open state, and
        // WeaponScreenBtnClicked sets it back to false before leaving.
        BottomMenuAC.SetBool("IsOpen", true);
        BackBtn.SetActive(false);
    }

    public void OpenSettingsPopup ()
    {
        Instantiate(SettingsPopup);
    }

    public void RemoveCoinTest ()
    {
        // Each click takes one energy from the EnergyManager on the MainScripts object.
        GameObject.FindGameObjectWithTag("MainScripts").GetComponent<EnergyManager>().Energy -= 1;
    }

    public void OpenStorePopup ()
    {
        Instantiate(StorePopup);
    }

    public void WeaponScreenBtnClicked ()
    {
        BottomMenuAC.SetBool("IsOpen", false);
        // Loading begins 0.5s later, once the closing animation has played.
        StartCoroutine(GoToWeaponScreen(0.5f));
    }

    private IEnumerator GoToWeaponScreen (float time)
    {
        yield return new WaitForSeconds(time);
        // Scene index 2 is loaded through LoadingScreenManager rather than through SceneManager
        // directly.
        LoadingScreenManager.LoadScene(2);
    }

    /// <summary>
    /// Social Buttons
    /// </summary>

    public void Facebook ()
    {
        Application.OpenURL("https://social.example/game-page");
    }

    public void Twitter ()
    {
        Application.OpenURL("https://microblog.example/game-page");
    }

    public void MoreGame ()
    {
        Application.OpenURL("https://apps.example/developer/studio-page");
    }

    public void WatchVideoClicked ()
    {
        AdmobManager.Instance.ShowRewardedVideo();
    }

    public void ShowIntAd ()
    {
        AdmobManager.Instance.ShowInterstitial();
    }
}
