/*
 * Serializable city data that holds the city's mission groups.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[System.Serializable]
public class City {
	public string Name;
	public int Id;
	public List<MissionGroup> MissionGroups;
}
