/*
 * Shows onIcon or offIcon on the Image to match the Toggle's state, applied once in Start and
 * again on every value change. Click ignores its argument and reads isOn.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof (Image))]
[RequireComponent(typeof (Toggle))]
public class ToggleButtonIcon : MonoBehaviour
{
    public Sprite onIcon;
    public Sprite offIcon;

    Toggle toggleButton;

    void Start()
    {
        toggleButton = GetComponent<Toggle>();
        toggleButton.onValueChanged.AddListener(Click);
        SetIcon();
    }

    public void Click(bool newValue)
    {
        SetIcon();
    }

    void SetIcon()
    {
        if (toggleButton.isOn)
        {
            GetComponent<Image>().sprite = onIcon;
        }
        else
        {
            GetComponent<Image>().sprite = offIcon;
        }
    } 
}
