/*
 * Holds the player's diamond balance; each assignment to Diamond saves it to PlayerPrefs under
 * UserDiamond and raises DiamondChanged with the new value.
 */
using UnityEngine;

public class DiamondManager : MonoBehaviour
{
    public delegate void DiamondDelegate(int diamond);
    public event DiamondDelegate DiamondChanged;

    int _diamond;
    public int Diamond
    {
        get
        {
            return _diamond;
        }
        set
        {
            _diamond = value;
            PlayerPrefs.SetInt("UserDiamond", _diamond);
            OnDiamondChanged();
        }
    }

    // Use this for initialization
    void Awake()
    {
        // Loads into the field rather than the property, so startup neither saves nor raises
        // DiamondChanged; a first run starts at 10.
        _diamond = PlayerPrefs.GetInt("UserDiamond", 10);
    }

    void OnDiamondChanged()
    {
        if (DiamondChanged != null)
        {
            DiamondChanged(_diamond);
        }
    }
}
