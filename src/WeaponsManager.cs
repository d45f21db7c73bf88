using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// Loads the weapons from Resources "Weapons" and selects the first purchased one.
/// </summary>
public class WeaponsManager : MonoBehaviour
{
    public static WeaponsManager Instance;

    public Weapon SelectedWeapon;

    void Awake()
    {
        Instance = this;
        List<Weapon> weapons = JsonConvert.DeserializeObject<List<Weapon>>((Resources.Load("Weapons") as TextAsset).text);
        SelectedWeapon = weapons.Find(w => w.Purchased);
        // Weapon's stat getters look up UpgradeLevels for every upgrade type in WeaponUpgrades.
        foreach (Enums.Upgrade upgrade in Enum.GetValues(typeof(Enums.Upgrade)))
        {
            SelectedWeapon.UpgradeLevels.TryAdd(upgrade, 0);
            SelectedWeapon.WeaponUpgrades.TryAdd(upgrade, new Dictionary<int, WeaponUpgrade>());
        }
    }
}
