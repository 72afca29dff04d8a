/*
 * Shows the energy countdown as m:ss. Once per real-time second it displays
 * EnergyManager.RemainingTime and decrements it, and it leaves the text blank at zero or below.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnergyTimerController : MonoBehaviour {

    int prevSec;

	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (Mathf.FloorToInt(Time.realtimeSinceStartup) != prevSec)
        {
            gameObject.GetComponent<Text>().text = EnergyManager.RemainingTime <=0 ? "" : GetTimeText(EnergyManager.RemainingTime);
            EnergyManager.RemainingTime--;
            prevSec = Mathf.FloorToInt(Time.realtimeSinceStartup);
        }		
	}

    string GetTimeText(int time)
    {
        // Integer division already floors: 125 seconds gives 2 and 5, shown as 2:05.
        return Mathf.Floor(time / 60) + ":" + (time % 60).ToString("D2");
    }
}
