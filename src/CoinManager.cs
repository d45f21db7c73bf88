/*
 * Holds the coin balance, saves every change to PlayerPrefs under UserCoin and raises CoinChanged
 * with the new value.
 */
using UnityEngine;

public class CoinManager : MonoBehaviour {


    private int _coin;

    public delegate void CoinDelegate(int coin);
    public event CoinDelegate CoinChanged;

    public int Coin
    {
        get
        {
            return _coin;
        }
        set
        {
            _coin = value;
            PlayerPrefs.SetInt("UserCoin", _coin);
            OnCoinChanged();
        }
    }

    void Awake()
    {
        // Sets the field directly, so loading fires no event and writes nothing; new players start
        // with 1000.
        _coin = PlayerPrefs.GetInt("UserCoin", 1000);
    }

    void OnCoinChanged()
    {
        if (CoinChanged != null)
            CoinChanged(_coin);
    }
}
