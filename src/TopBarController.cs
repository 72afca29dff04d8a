/*
 * Top bar showing diamonds, coins and energy. Start reads current values from the managers on the
 * MainScripts object, then follows their change events, which OnDestroy unsubscribes. It opens the
 * energy purchase popup only while energy is below the cap and opens the store popup. It forwards
 * free-coin requests to SDKManager and hides the video button unless the SDK type is AD.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopBarController : MonoBehaviour
{
    public Text DiamondText, CoinText;
    public Slider Energy;

    public GameObject EnergyPopup,StorePopup,videoBtn;
    ScreenManager ScreenMngr;
    CoinManager CoinMngr;
    EnergyManager EnergyMngr;
    DiamondManager DiamondMngr;
    	

    void Start ()
    {
        ScreenMngr = GameObject.FindGameObjectWithTag("MainScripts").GetComponent<ScreenManager>();
        CoinMngr = GameObject.FindGameObjectWithTag("MainScripts").GetComponent<CoinManager>();
        EnergyMngr = GameObject.FindGameObjectWithTag("MainScripts").GetComponent<EnergyManager>();
        DiamondMngr = GameObject.FindGameObjectWithTag("MainScripts").GetComponent<DiamondManager>();
        // Set directly, because the change events only fire on later changes.
        DiamondText.text = DiamondMngr.Diamond.ToString();
        CoinText.text = CoinMngr.Coin.ToString();
        Energy.value = EnergyMngr.Energy;
        CoinMngr.CoinChanged += CoinChanged;
        DiamondMngr.DiamondChanged += DiamondChanged;
        EnergyMngr.EnergyChanged += EnergyChanged;
        // The video button stays visible only when the SDK type is AD; a null videoBtn is left
        // untouched.
        if (FindObjectOfType<SDKManager>().m_SDKType != SDKType.AD
            && videoBtn != null)
        {
            videoBtn.SetActive(false);
        }
    }

    public void OpenEnergyBuyPopup()
    {
        // Returns without a popup while energy is at or above the cap.
        if (EnergyMngr.Energy >= EnergyMngr.MaxEnergy)
            return;
        Instantiate(EnergyPopup);
    }

    public void OpenStorePopup()
    {
        Instantiate(StorePopup);
    }

    void CoinChanged(int coin)
    {
        CoinText.text = coin.ToString();
    }

    void DiamondChanged(int diamond)
    {
        DiamondText.text = diamond.ToString();
    }

    void EnergyChanged(int energy)
    {        
        Energy.value = energy;
    }

    public void FreeCoinsGet()
    {
        SDKManager.GetInstance().AdShowRequest_Unity(3, 4, "");
    }

    private void OnDestroy()
    {
        CoinMngr.CoinChanged -= CoinChanged;
        DiamondMngr.DiamondChanged -= DiamondChanged;
        EnergyMngr.EnergyChanged -= EnergyChanged;
    }

}
