using UnityEngine;

/// <summary>
/// Holds the music and effect volumes, saved in PlayerPrefs and applied to the Music and Shoot
/// sources.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;

    public AudioSource Music, Shoot;

    public float MusicVolume
    {
        get
        {
            return Music.volume;
        }
        set
        {
            Music.volume = value;
            PlayerPrefs.SetFloat("MUSIC_VOLUME", value);
        }
    }

    public float OtherVolume
    {
        get
        {
            return Shoot.volume;
        }
        set
        {
            Shoot.volume = value;
            PlayerPrefs.SetFloat("OTHER_VOLUME", value);
        }
    }

    void Awake()
    {
        Instance = this;
        Music.volume = PlayerPrefs.GetFloat("MUSIC_VOLUME", 1);
        Shoot.volume = PlayerPrefs.GetFloat("OTHER_VOLUME", 1);
    }
}
