/*
 * A popup that converts diamonds to coins at 20 coins per diamond. DiamondChanged keeps the coin
 * preview in step with the typed amount. Exchange applies both sides to the managers found in
 * Start and then closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExchangePopup : MonoBehaviour {

    public Text DiamondText, CoinText;

    public InputField DiamondIF;

    DiamondManager DiamondMngr;
    CoinManager CoinMngr;

	void Start ()
    {
        DiamondMngr = GameObject.FindGameObjectWithTag("MainScripts").GetComponent<DiamondManager>();
        CoinMngr = GameObject.FindGameObjectWithTag("MainScripts").GetComponent<CoinManager>();
	}

    public void DisposePopup ()
    {
        Destroy(gameObject);
    }

    public void Exchange ()
    {
        DiamondMngr.Diamond -= int.Parse(DiamondIF.text == string.Empty ? "0" : DiamondIF.text);
        // The coins added are read back from the preview text, so they match the last
        // DiamondChanged result. Empty text counts as 0.
        CoinMngr.Coin += int.Parse(CoinText.text == string.Empty ? "0" : CoinText.text);

        DisposePopup();
    }

    public void DiamondChanged ()
    {
        // An amount at or above the balance is replaced by the full balance. For example, typing 7
        // while holding 5 becomes 5 and previews 100 coins.
        if (int.Parse(DiamondIF.text == string.Empty ? "0" : DiamondIF.text) < DiamondMngr.Diamond)
            CoinText.text = (int.Parse(DiamondIF.text == string.Empty ? "0" : DiamondIF.text) * 20).ToString();
        else
        {
            DiamondIF.text = DiamondMngr.Diamond.ToString();
            CoinText.text = (int.Parse(DiamondIF.text == string.Empty ? "0" : DiamondIF.text) * 20).ToString();
        }
    }
}
