/*
 * Settings popup that shows and edits music volume, sound volume and the blood toggle. Awake
 * caches the three sliders so Start can seed them from SoundManager and SettingsManager. Each
 * change handler writes its slider straight back to those managers.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsPopupController : MonoBehaviour
{
    public GameObject PanelCanvas;
    public GameObject MusicVolumeObject;
    public GameObject SoundVolumeObject;
    public GameObject BloodObject;

    Slider MusicSlider;
    Slider SoundSlider;
    Slider BloodSlider;

    public void Awake()
    {
        MusicSlider = MusicVolumeObject.GetComponent<Slider>();
        SoundSlider = SoundVolumeObject.GetComponent<Slider>();
        BloodSlider = BloodObject.GetComponent<Slider>();
    }

    // Use this for initialization
    public void Start()
    {
        MusicSlider.value = SoundManager.Instance.MusicVolume;
        SoundSlider.value = SoundManager.Instance.OtherVolume;
        // The blood slider uses 1 for on and 0 for off.
        BloodSlider.value = SettingsManager.IS_BLOOD_ACTIVE ? 1 : 0;
    }

    public void MusicVolumeChanged()
    {
        SoundManager.Instance.MusicVolume = MusicSlider.value;
    }

    public void BloodChanged()
    {
        // Only a blood slider value of exactly 1 turns it on.
        SettingsManager.SetBloodStatus(BloodSlider.value == 1);
    }

    public void SoundVolumeChanged()
    {
        SoundManager.Instance.OtherVolume = SoundSlider.value;
    }

    public void DisposePopup()
    {
        // Closing the popup requests an ad before destroying it.
        SDKManager.GetInstance().AdShowRequest_Unity(2,2,"");
        Destroy(gameObject);
    }
}
