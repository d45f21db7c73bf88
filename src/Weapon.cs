/*
 * A weapon whose stats are its base values plus upgrade bonuses. For each upgrade type in
 * WeaponUpgrades, every entry whose level key is at or below that type's current level in
 * UpgradeLevels adds its bonus, so upgrades accumulate. All six stat getters repeat this loop on
 * every read.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


[System.Serializable]
public class Weapon : BaseWeapon {

    public int Damage
    {
        get
        {
            int level = BaseDamage;
            foreach (KeyValuePair<Enums.Upgrade, Dictionary<int, WeaponUpgrade>> wUpgrades in WeaponUpgrades)
            {
                foreach (KeyValuePair<int, WeaponUpgrade> wUpgrade in wUpgrades.Value)
                {
                    // Worked example: BaseDamage 10, Muzzle at level 2, and Muzzle entries 1, 2
                    // and 3 giving 5, 3 and 4 damage give 10 + 5 + 3 = 18. A type missing from
                    // UpgradeLevels throws KeyNotFoundException.
                    level += UpgradeLevels[wUpgrades.Key] >= wUpgrade.Key ? wUpgrade.Value.Damage : 0  ;

                }
            }
            return level;
        }

    }

    public int Range
    {
        get
        {

            int level = BaseRange;
            foreach (KeyValuePair<Enums.Upgrade, Dictionary<int, WeaponUpgrade>> wUpgrades in WeaponUpgrades)
            {
                foreach (KeyValuePair<int, WeaponUpgrade> wUpgrade in wUpgrades.Value)
                {
                    level += UpgradeLevels[wUpgrades.Key] >= wUpgrade.Key ? wUpgrade.Value.Range : 0;

                }
            }
            return level;
        }
    }

    public int Stability
    {
        get
        {

            int level = BaseStability;
            foreach (KeyValuePair<Enums.Upgrade, Dictionary<int, WeaponUpgrade>> wUpgrades in WeaponUpgrades)
            {
                foreach (KeyValuePair<int, WeaponUpgrade> wUpgrade in wUpgrades.Value)
                {
                    level += UpgradeLevels[wUpgrades.Key] >= wUpgrade.Key ? wUpgrade.Value.Stability : 0;

                }
            }
            return level;
        }
    }

    public int MaxZoom
    {
        get
        {

            int level = BaseMaxZoom;
            foreach (KeyValuePair<Enums.Upgrade, Dictionary<int, WeaponUpgrade>> wUpgrades in WeaponUpgrades)
            {
                foreach (KeyValuePair<int, WeaponUpgrade> wUpgrade in wUpgrades.Value)
                {
                    level += UpgradeLevels[wUpgrades.Key] >= wUpgrade.Key ? wUpgrade.Value.MaxZoom : 0;

                }
            }
            return level;
        }
    }

    public int ClipSize
    {
        get
        {

            int level = BaseClipSize;
            foreach (KeyValuePair<Enums.Upgrade, Dictionary<int, WeaponUpgrade>> wUpgrades in WeaponUpgrades)
            {
                foreach (KeyValuePair<int, WeaponUpgrade> wUpgrade in wUpgrades.Value)
                {
                    level += UpgradeLevels[wUpgrades.Key] >= wUpgrade.Key ? wUpgrade.Value.ClipSize : 0;

                }
            }
            return level;
        }
    }
    public float ReloadTime
    {
        get
        {

            float level = BaseReloadTime;
            foreach (KeyValuePair<Enums.Upgrade, Dictionary<int, WeaponUpgrade>> wUpgrades in WeaponUpgrades)
            {
                foreach (KeyValuePair<int, WeaponUpgrade> wUpgrade in wUpgrades.Value)
                {
                    // Bonuses are added as given, so a shorter reload needs negative ReloadTime
                    // values in the upgrades.
                    level += UpgradeLevels[wUpgrades.Key] >= wUpgrade.Key ? wUpgrade.Value.ReloadTime : 0;

                }
            }
            return level;
        }
    }
    /// <summary>
    /// Current upgrade level per type; level 0 unlocks no entry whose key is 1 or more.
    /// </summary>
    public Dictionary<Enums.Upgrade, int> UpgradeLevels;
    /// <summary>
    /// Per type, upgrades keyed by level; the key, not the entry's own Level field, decides when a
    /// bonus applies.
    /// </summary>
    public Dictionary<Enums.Upgrade, Dictionary<int, WeaponUpgrade>> WeaponUpgrades;
}
