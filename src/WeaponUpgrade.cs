/*
 * One upgrade step: its type, level and price on top of its stat bonuses.
 */
using UnityEngine;


[System.Serializable]
public class WeaponUpgrade : BaseWaponUpgrade {
    public Enums.Upgrade Type;
    public int Level;
    public int Price;


}
