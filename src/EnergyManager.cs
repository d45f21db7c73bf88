/*
 * Keeps the player's energy in PlayerPrefs and refills one point per interval of real time,
 * including while the app is closed. A saved timestamp marks the start of the current refill
 * period. CheckEnergyAddByTime turns the elapsed minutes into points on wake, on resume and after
 * play, then schedules AddEnergyByTime for the next point. The static RemainingTime is the
 * countdown that EnergyTimerController shows.
 */
using UnityEngine;
using System;

public class EnergyManager : MonoBehaviour {
    private int _energy;

    public delegate void EnergyDelegate(int energy);
    public event EnergyDelegate EnergyChanged;

    public int MaxEnergy = 5;

    public int Energy
    {
        get
        {
            return _energy;
        }
        set
        {
            _energy = value;

            // At the cap the value is clamped, the pending refill Invoke is cancelled and the
            // timestamp is marked unset, so the next spend starts a fresh period.
            if (_energy >= MaxEnergy)
            {
                CancelInvoke();
                RemainingTime = 0;
                PlayerPrefs.SetString("PrevDatee", "nope");
                _energy = MaxEnergy;
            }

            PlayerPrefs.SetInt("UserEnergy", _energy);
            OnEnergyChanged();
        }
    }

    /// <summary>
    /// Minutes per point; AddEnergyByTime multiplies it by 60 to get seconds.
    /// </summary>
    private float EnergyAddInterval = 10;
    public static int RemainingTime;
    private int TimeDifInvoke = 0;

    void Awake()
    {
        Energy = PlayerPrefs.GetInt("UserEnergy", MaxEnergy);
        CheckEnergyAddByTime();
    }

    void CheckEnergyAddByTime()
    {
        if (Energy >= MaxEnergy)
        {
            PlayerPrefs.DeleteKey("PrevDatee");
            return;
        }

        // A missing key and the marker mean the same thing: the period starts now.
        string savedDate = PlayerPrefs.GetString("PrevDatee", "nope");

        if (savedDate == "nope")
            PlayerPrefs.SetString("PrevDatee", DateTime.Now.ToString());

        string prev = PlayerPrefs.GetString("PrevDatee", DateTime.Now.ToString());

        DateTime DTPrev = DateTime.Parse(prev);

        // Worked example, with energy staying below the cap: 23.5 minutes elapsed gives 2 points
        // and a leftover of 3.5 minutes, so the next point comes in (10 - 3.5) * 60 = 390 seconds.
        double dif = (DateTime.Now - DTPrev).TotalMinutes;

        double remPar = Math.Floor(dif / EnergyAddInterval);

        Energy += Convert.ToInt32(remPar);

        double lastMin = dif - (remPar * EnergyAddInterval);

        if (remPar > 0 && Energy < MaxEnergy)
        {
            Debug.Log("last " + lastMin);
            // The timestamp moves back by the leftover, so partial progress toward the next point
            // is kept; at the maximum the setter's reset marker stays.
            DateTime newPrevDT = DateTime.Now.AddMinutes(lastMin * -1);
            PlayerPrefs.SetString("PrevDatee", newPrevDT.ToString());

            Debug.Log("new last " + (DateTime.Now - newPrevDT).TotalMinutes);
        }

        if (Energy < MaxEnergy)
        {
            // Cancelling first means repeated checks leave only one refill timer pending.
            CancelInvoke();
            float secondsToNext = Convert.ToSingle((EnergyAddInterval - lastMin) * 60);
            RemainingTime = Convert.ToInt32(secondsToNext);
            Invoke("AddEnergyByTime", secondsToNext);
        }
    }

    void OnApplicationPause(bool pause)
    {
        if (!pause)
            CheckEnergyAddByTime();
        Debug.Log(pause);
    }

    void AddEnergyByTime()
    {
        Energy += 1;
        Debug.Log("added on: " + DateTime.Now.ToString());
        // Restamps the period start so later checks count from this point.
        PlayerPrefs.SetString("PrevDatee", DateTime.Now.ToString());

        if (Energy < MaxEnergy)
        {
            RemainingTime = Convert.ToInt32(60f * EnergyAddInterval);
            Invoke("AddEnergyByTime", 60f * EnergyAddInterval);
        }
        else
        {
            PlayerPrefs.DeleteKey("PrevDatee");
        }
    }

    void OnEnergyChanged()
    {
        if (EnergyChanged != null)
            EnergyChanged(_energy);
    }

    //oyun oynarken energi azalt
    public void PlayGame()
    {
        Energy -= 1;
        CheckEnergyAddByTime();
    }
}
