/*
 * Shows the energy refill countdown and ticks the shared RemainingTime down by one whenever the
 * whole-second part of real time changes; the text is blank at zero or below.
 */
using UnityEngine;

public class EnergyTimerController : MonoBehaviour {
    
    int prevSec = 0;
    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        

        if (Mathf.FloorToInt(Time.realtimeSinceStartup) != prevSec)
        {
            gameObject.GetComponent<UnityEngine.UI.Text>().text = EnergyManager.RemainingTime <= 0 ? string.Empty : GetTimeText(EnergyManager.RemainingTime);
            EnergyManager.RemainingTime--;
            prevSec = Mathf.FloorToInt(Time.realtimeSinceStartup);
        }
    }

    string GetTimeText(int time)
    {
        // Minutes, then zero-padded seconds: 390 gives 6:30 and 65 gives 1:05.
        return Mathf.Floor(time / 60) + ":" + (time % 60).ToString("D2");
    }
}
