/*
 * Holds music and effects volumes, persists each change to PlayerPrefs, and pushes music volume to
 * Theme and the other volume to City and Shoot.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;

    public AudioSource Theme;
    public AudioSource City;
    public AudioSource Shoot;
    private float musicVolume;
    public float MusicVolume
    {
        get { return musicVolume; }
        set
        {
            musicVolume = value;
            PlayerPrefs.SetFloat("MusicVolume", value);
            UpdateVolumes();
        }
    }
    private float otherVolume;
    public float OtherVolume
    {
        get { return otherVolume; }
        set
        {
            otherVolume = value;
            PlayerPrefs.SetFloat("OtherVolume", value);
            UpdateVolumes();
        }
    }

    void Start()
    {
        Instance = this;
        // Going through the setters loads stored values (default 1), writes them back and applies
        // them; the UpdateVolumes call after repeats that.
        MusicVolume = PlayerPrefs.GetFloat("MusicVolume", 1);
        OtherVolume = PlayerPrefs.GetFloat("OtherVolume", 1);
        UpdateVolumes();
    }


    private void UpdateVolumes()
    {
        Theme.volume = MusicVolume;
        City.volume = OtherVolume;
        Shoot.volume = OtherVolume;
    }
}
