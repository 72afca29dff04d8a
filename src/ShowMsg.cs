using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a short message in the Text on this object for a few seconds, then clears it.
/// </summary>
public class ShowMsg : MonoBehaviour
{
    public float ShowTime = 2f;

    public void ShowByTime(string msg)
    {
        GetComponent<Text>().text = msg;
        CancelInvoke("Clear");
        Invoke("Clear", ShowTime);
    }

    void Clear()
    {
        GetComponent<Text>().text = "";
    }
}
