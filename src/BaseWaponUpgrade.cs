/*
 * Stat bonuses for one upgrade step, which Weapon adds onto base stats.
 */
using UnityEngine;

[System.Serializable]
public class BaseWaponUpgrade
{
    public int Damage;
    public int Range;
    public int Stability;
    public int MaxZoom;
    public int ClipSize;
    public float ReloadTime;
}
