/*
 * Converts diamonds to coins at 20 coins per diamond. DiamondChanged, used as the input field's
 * change handler, clamps the typed amount and writes the coin preview into CoinText. Exchange then
 * takes the diamonds from the field and adds whatever number CoinText holds, so the preview is the
 * amount paid out. The managers are looked up on the MainScripts object in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExchangePopup : MonoBehaviour
{
    public Text DiamondText;
    public Text CoinText;
    public InputField DiamondIF;
    DiamondManager DiamondMngr;
    CoinManager CoinMngr;

    void Start()
    {
        DiamondMngr = GameObject.FindGameObjectWithTag("MainScripts").GetComponent<DiamondManager>();
        CoinMngr = GameObject.FindGameObjectWithTag("MainScripts").GetComponent<CoinManager>();

    }

    public void DisposePopup()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// An empty field counts as 0; text that is not a whole number makes int.Parse throw before
    /// either balance changes.
    /// </summary>
    public void Exchange()
    {
        var diamond = int.Parse(DiamondIF.text == "" ? "0" : DiamondIF.text);
        // The coin amount is read back from the preview text rather than recomputed, so it matches
        // the field only if DiamondChanged ran after the last edit.
        var coin = int.Parse(CoinText.text == "" ? "0" : CoinText.text);

        DiamondMngr.Diamond -= diamond;
        CoinMngr.Coin += coin;

        DisposePopup();
    }

    public void DiamondChanged()
    {
        // One diamond buys 20 coins; input below 0 is reset to 0, and input at or above the balance
        // is reset to the full balance.
        if (int.Parse(DiamondIF.text == "" ? "0" : DiamondIF.text) < 0)
        {
            DiamondIF.text = "0";
        }
        // e.g. with 10 diamonds, typing 4 shows 80 coins; typing 12 or 10 rewrites the field to 10
        // and shows 200.
        if (int.Parse(DiamondIF.text == "" ? "0" : DiamondIF.text) < DiamondMngr.Diamond)
        {
            CoinText.text = (int.Parse(DiamondIF.text == "" ? "0" : DiamondIF.text) * 20).ToString();
        }
        else
        {
            DiamondIF.text = DiamondMngr.Diamond.ToString();
            CoinText.text = (int.Parse(DiamondIF.text == "" ? "0" : DiamondIF.text) * 20).ToString();
        }
    }
}
