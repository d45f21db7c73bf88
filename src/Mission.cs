/*
 * Serializable mission data: missions sit in groups, and each mission carries one reward for the
 * first clear and one for replays.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Mission {
    public string Name;
    public string Description;
    public string Goal;
    public string FailMessage;
    public string SuccessMessage;
    public int EnergyConsume;
    public int Id;
    public int Health;
    /// <summary>
    /// SuccessHud picks ReplayReward when this is true and FirstReward otherwise.
    /// </summary>
    public bool Completed;
    public RewardVO FirstReward;
    public RewardVO ReplayReward;
}

[System.Serializable]
public class MissionGroup {
    public string Name;
    public int Id;
    public bool Completed;
    public bool ShowTarget;
    public List<Mission> Missions;
}

[System.Serializable]
public class RewardVO {
    public int Coin;
    public int Energy;
}
