/*
 * Tracks player energy, which refills one unit per EnergyAddInterval minutes up to MaxEnergy. It
 * persists the count and a PlayerPrefs timestamp under PrevDatee marking the start of the current
 * refill period, or "nope" when none is running. CheckEnergyAddByTime runs on Awake, on resume and
 * after PlayGame: it credits whole intervals elapsed since that timestamp and schedules
 * AddEnergyByTime for the rest. AddEnergyByTime then reschedules itself each interval. The static
 * RemainingTime carries the seconds left until the next unit, for the countdown display.
 */
using UnityEngine;
using System;

public class EnergyManager : MonoBehaviour
{
    public static int RemainingTime;

    int _energy;
    public int Energy
    {
        get
        {
            return _energy;
        }
        set
        {
            _energy = value;

            // Reaching the cap cancels the refill timer, zeroes the countdown and marks no period
            // running; values above MaxEnergy are clamped down to it.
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
    /// Minutes; multiplied by 60 wherever Invoke needs seconds.
    /// </summary>
    float EnergyAddInterval = 10.0f; //minute
    public int MaxEnergy = 5;
    int TimeDifInvoke;

    public delegate void EnergyDelegate(int energy);
    public event EnergyDelegate EnergyChanged;

    // Use this for initialization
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

        // With no period running, the refill clock starts now.
        if (PlayerPrefs.GetString("PrevDatee", "nope") == "nope")
        {
            PlayerPrefs.SetString("PrevDatee", DateTime.Now.ToString());
        }

        DateTime prevDate = Convert.ToDateTime(PlayerPrefs.GetString("PrevDatee", DateTime.Now.ToString()));

        double countTime = (DateTime.Now - prevDate).TotalMinutes;
        // Example: 25 minutes elapsed gives addCount = 2 and, below, lastTime = 5.
        double addCount = Math.Floor(countTime / EnergyAddInterval);

        // The setter may clamp to MaxEnergy here, which also cancels pending Invokes and sets
        // PrevDatee to "nope".
        Energy += Convert.ToInt32(addCount);

        double lastTime = countTime - addCount * EnergyAddInterval;

        if (addCount > 0 && Energy < MaxEnergy)
        {
            Debug.Log("last " + lastTime);

            // Backdates the timestamp by the leftover minutes (5 in the example), so partial
            // progress counts toward the next unit.
            DateTime newPrevTime = DateTime.Now.AddMinutes(-lastTime);

            PlayerPrefs.SetString("PrevDatee", newPrevTime.ToString());

            Debug.Log("new last " + (DateTime.Now - newPrevTime).TotalMinutes);
        }

        if (Energy < MaxEnergy)
        {
            
            // Drops any earlier schedule, so repeated checks never stack timers.
            CancelInvoke();
            
            // Remaining part of the interval in seconds: with lastTime 5, (10 - 5) * 60 = 300.
            float delay = Convert.ToSingle((EnergyAddInterval - lastTime) * 60.0f);

            RemainingTime = Convert.ToInt32(delay);
            Invoke("AddEnergyByTime", delay);
        }
    }
    
    void OnApplicationPause(bool pause)
    {
        // On resume, recounts from the wall clock, because Invoke timers do not advance while the
        // app is paused.
        if (!pause)
        {
            CheckEnergyAddByTime();
        }
        Debug.Log(pause);
    }

    void AddEnergyByTime()
    {
        Energy += 1;
        Debug.Log("added on: " + DateTime.Now.ToString());

        // Starts the next period at the moment this unit was granted.
        PlayerPrefs.SetString("PrevDatee", DateTime.Now.ToString());

        if (Energy < MaxEnergy)
        {
            RemainingTime = Convert.ToInt32(60 * EnergyAddInterval);
            Invoke("AddEnergyByTime", 60 * EnergyAddInterval);
            return;
        }

        PlayerPrefs.DeleteKey("PrevDatee");
    }
    
    void OnEnergyChanged()
    {
        if (EnergyChanged != null)
        {
            EnergyChanged(_energy);
        }
    }

    public void PlayGame()
    {
        // Spending a unit from full finds no running period, so the check starts a new one from
        // now.
        --Energy;
        CheckEnergyAddByTime();
    }
}
