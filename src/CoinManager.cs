/*
 * Holds the player's coin balance; each assignment to Coin saves it to PlayerPrefs under UserCoin
 * and raises CoinChanged with the new value.
 */
using UnityEngine;

public class CoinManager : MonoBehaviour
{
    public delegate void CoinDelegate(int coin);
    public event CoinDelegate CoinChanged;

    int _coin;
    public int Coin
    {
        get
        {
            return _coin;
        }
        set
        {
            _coin = value;
            PlayerPrefs.SetInt("UserCoin", _coin);
            OnCoinChanged();
        }
    }

    // Use this for initialization
    void Awake ()
    {
        // Loads into the field rather than the property, so startup neither saves nor raises
        // CoinChanged; a first run starts at 1000.
        _coin = PlayerPrefs.GetInt("UserCoin", 1000);
    }

    void OnCoinChanged()
    {
        if (CoinChanged != null)
        {
            CoinChanged(_coin);
        }
    }
}
