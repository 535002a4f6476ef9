/*
 * Audio manager that lasts across scenes, with one background AudioSource and one effects
 * AudioSource sharing a single on/off volume stored in PlayerPrefs under "SoundVolume". Instance
 * creates it from a Resources prefab on first access. Awake restores the saved volume, openSound
 * and closeSound switch it and save it, and PlaySound maps a name to a clip.
 */
using UnityEngine;

public class SoundManger : MonoBehaviour
{
    static SoundManger instance;
    public static SoundManger Instance
    {
        get
        {
            // Loads the "SoundManger" prefab from Resources; instance is set only here, not in
            // Awake.
            if (instance == null)
                instance = Instantiate(Resources.Load<GameObject>("SoundManger")).GetComponent<SoundManger>();

            return instance;
        }
    }

    public AudioSource bgAudioSource;
    public AudioSource soundAudioSource;

    public AudioClip Smile;
    public AudioClip Button;
    public AudioClip Star;
    public AudioClip Coin;
    public AudioClip CompletePage;

    public float volume = 1;

    void Awake()
    {
        // A missing key reads as 1; any stored value other than exactly 1 mutes both sources.
        if (PlayerPrefs.GetFloat("SoundVolume", 1) == 1)
        {
            volume = 1;
        }
        else
        {
            volume = 0;
        }

        DontDestroyOnLoad(this.gameObject);
        bgAudioSource.volume = volume;
        soundAudioSource.volume = volume;
    }

    public void openSound()
    {
        volume = 1;
        PlayerPrefs.SetFloat("SoundVolume", volume);
        bgAudioSource.volume = volume;
        soundAudioSource.volume = volume;
    }

    public void closeSound()
    {
        volume = 0;
        PlayerPrefs.SetFloat("SoundVolume", volume);
        bgAudioSource.volume = 0;
        soundAudioSource.volume = 0;
    }

    public void PlaySound(string audioName)
    {
        // A name that matches nothing leaves the previous clip assigned and plays it again.
        if (audioName == "Smile")
        {
            soundAudioSource.clip = Smile;
        }
        else if (audioName == "Button")
        {
            soundAudioSource.clip = Button;
        }
        else if (audioName == "Star")
        {
            soundAudioSource.clip = Star;
        }
        else if (audioName == "CompletePage")
        {
            soundAudioSource.clip = CompletePage;
        }
        else if (audioName == "Coin")
        {
            soundAudioSource.clip = Coin;
        }
        soundAudioSource.Play();
    }

    void Start()
    {
        bgAudioSource.Play();
    }
}
