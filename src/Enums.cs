/*
 * Enumerations shared by the game, plus a helper that turns text into an enum value.
 */
using UnityEngine;
using System;

public class Enums {

	public enum Screen{
		Splash,
		MainMenu,
		Weapon,
		WeaponUpgrade,
		WeaponBuy,
		Mission,
		Game
	}
	public enum Upgrade{
		Muzzle,//Namlu
		Ammo,//Mermi
		Body,//Govde
		Grip,//Tutamak
		Scope,//Dürbün
		Clip//Dolgu
	}

    public enum GameOverType{
        Escaped,
        Timing,
        CitizenDead
    }


    public enum Action
    {
        Spawn,
        Walk,
        Run,
        Wait,
        Speak
    }

    public enum CoinType
    {
        Gold,
        Diamond
    }

    /// <summary>
    /// Matches names case-insensitively, so "gold" yields CoinType.Gold; Enum.Parse throws
    /// ArgumentException for an unknown name.
    /// </summary>
    public static T ParseEnum<T>(string value)
    {
        return (T) Enum.Parse(typeof(T), value, true);
    }
}
