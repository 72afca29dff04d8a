/*
 * Popup that refills energy, either by requesting a video ad or by paying diamonds, and sends the
 * player to the store popup when diamonds run short. Both managers are taken from the object
 * tagged MainScripts in Start, so the buttons depend on Start having run.
 */
using UnityEngine;

public class EnergyBuyPopupController : MonoBehaviour
{
    private EnergyManager EnergyMngr;
    private DiamondManager DiamondMngr;

    public GameObject StorePopup;
    void Start()
    {
        EnergyMngr = GameObject.FindGameObjectWithTag("MainScripts").GetComponent<EnergyManager>();
        DiamondMngr = GameObject.FindGameObjectWithTag("MainScripts").GetComponent<DiamondManager>();
    }

    public void WatchVideoClicked()
    {
        SDKManager.GetInstance().AdShowRequest_Unity(3, 4, "");
    }

    /// <summary>
    /// Spending 15 diamonds sets energy straight to MaxEnergy, not by a fixed amount; e.g. 20
    /// diamonds and energy 3 of 10 leave 5 diamonds and energy 10 of 10. With energy already full
    /// it returns early, charging nothing and keeping this popup open.
    /// </summary>
    public void BuyEnergyClicked()
    {
        if (DiamondMngr.Diamond >= 15)
        {
            if (EnergyMngr.Energy < EnergyMngr.MaxEnergy)
            {
                DiamondMngr.Diamond -= 15;
                EnergyMngr.Energy = EnergyMngr.MaxEnergy;
            }
            else { return; }
        }
        else
        {
            // Too few diamonds opens the store popup, and the code after the branch then closes
            // this one.
            Instantiate(StorePopup);
        }

        DisposePopup();
    }

    public void DisposePopup()
    {
        Destroy(gameObject);
    }

    private void OnDestroy()
    {
    }
}
