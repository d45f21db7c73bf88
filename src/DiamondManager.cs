/*
 * Holds the diamond balance; each assignment to Diamond is saved under UserDiamond and announced
 * through DiamondChanged.
 */
using UnityEngine;

public class DiamondManager : MonoBehaviour {


    private int _diamond;

    public delegate void DiamondDelegate(int diamond);
    public event DiamondDelegate DiamondChanged;

    public int Diamond
    {
        get
        {
            return _diamond;
        }
        set
        {
            _diamond = value;
            PlayerPrefs.SetInt("UserDiamond", _diamond);
            OnDiamondChanged();
        }
    }

    void Awake()
    {
        // Bypasses the setter, so startup neither saves nor notifies; the default balance is 10.
        _diamond = PlayerPrefs.GetInt("UserDiamond", 10);
    }

    void OnDiamondChanged()
    {
        if (DiamondChanged != null)
            DiamondChanged(_diamond);
    }
}
