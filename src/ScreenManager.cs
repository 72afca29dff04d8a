using UnityEngine;

/// <summary>
/// ActiveScreen is reset to Splash in Start, whatever value it was given before.
/// </summary>
public class ScreenManager : MonoBehaviour
{
    public Enums.Screen ActiveScreen; //Which menu screen is opened.

    // Start is called before the first frame update
    void Start()
    {
        ActiveScreen = Enums.Screen.Splash; //Starting screen.
    }

    // Update is called once per frame
    void Update()
    {

    }
}
