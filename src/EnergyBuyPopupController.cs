/*
 * A popup that trades a rewarded video or 15 diamonds for energy, through the energy and diamond
 * managers it finds in Start on the object tagged MainScripts.
 */
using UnityEngine;

public class EnergyBuyPopupController : MonoBehaviour
{
    EnergyManager EnergyMngr;
    DiamondManager DiamondMngr;

    public GameObject StorePopup;

    void Start ()
    {
        EnergyMngr = GameObject.FindGameObjectWithTag("MainScripts").GetComponent<EnergyManager>();
        DiamondMngr = GameObject.FindGameObjectWithTag("MainScripts").GetComponent<DiamondManager>();
    }

    public void WatchVideoClicked ()
    {
        // The 3 energy is granted only when a ready video is shown; otherwise one is loaded.
        if (AppLovin.IsIncentInterstitialReady())
        {
            EnergyMngr.Energy += 3;
            AppLovin.ShowRewardedInterstitial();
        }
        else
            AppLovin.LoadRewardedInterstitial();
    }

    public void BuyEnergyClicked ()
    {
        if (DiamondMngr.Diamond >= 15)
        {
            // When energy is already full, nothing is spent and the popup stays open, because this
            // return skips DisposePopup.
            if (EnergyMngr.Energy >= EnergyMngr.MaxEnergy)
                return;

            DiamondMngr.Diamond -= 15;
            EnergyMngr.Energy = EnergyMngr.MaxEnergy;
        }
        else
        {
            // With fewer than 15 diamonds, the store popup opens instead, and this popup still
            // closes afterwards.
            Instantiate(StorePopup);
        }

        DisposePopup();
    }

    public void DisposePopup ()
    {
        Destroy(gameObject);
    }

    void OnDestroy ()
    {

    }
}
