/*
 * Drives the top bar. It shows diamonds, coins and energy from the managers on the MainScripts
 * object, keeps them current through the managers' change events, and opens the energy and store
 * popups. Subscriptions made in Start are removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopBarController : MonoBehaviour {

    public Text DiamondText;
    public Text CoinText;
    public Slider Energy;
    public GameObject EnergyPopup;
    public GameObject StorePopup;

    ScreenManager ScreenMngr;
    CoinManager CoinMngr;
    EnergyManager EnergyMngr;
    DiamondManager DiamondMngr;

	void Start () {
		ScreenMngr = GameObject.FindGameObjectWithTag("MainScripts").GetComponent<ScreenManager>() ;
        CoinMngr = GameObject.FindGameObjectWithTag("MainScripts").GetComponent<CoinManager>();
        EnergyMngr = GameObject.FindGameObjectWithTag("MainScripts").GetComponent<EnergyManager>();
        DiamondMngr = GameObject.FindGameObjectWithTag("MainScripts").GetComponent<DiamondManager>();
        DiamondText.text = DiamondMngr.Diamond.ToString();
        CoinText.text = CoinMngr.Coin.ToString();
        Energy.value = EnergyMngr.Energy;

        // Copies the displayed coin count into PlayerPrefs under COINS, parsed back from the text
        // just set.
        PlayerPrefs.SetInt("COINS", int.Parse(CoinText.text));

        CoinMngr.CoinChanged += CoinChanged;
        DiamondMngr.DiamondChanged += DiamondChanged;
        EnergyMngr.EnergyChanged += EnergyChanged;
        Debug.Log("coins: " + CoinMngr.Coin);

    }

    public void OpenEnergyBuyPopup()
    {
        // At full energy there is nothing to buy, so no popup opens.
        if (EnergyMngr.Energy >= EnergyMngr.MaxEnergy)
            return;
        Instantiate(EnergyPopup);
    }

    public void OpenStorePopup()
    {
        Instantiate(StorePopup);
    }

    void CoinChanged(int coin)
    {
        CoinText.text = coin.ToString();
    }

    void DiamondChanged(int diamond)
    {
        DiamondText.text = diamond.ToString();
    }

    void EnergyChanged(int energy)
    {
        Energy.value = energy;
    }

    void OnDestroy()
    {
        // Unsubscribes so the managers' events stop reaching this destroyed bar.
        CoinMngr.CoinChanged -= CoinChanged;
        DiamondMngr.DiamondChanged -= DiamondChanged;
        EnergyMngr.EnergyChanged -= EnergyChanged;
    }
}
