/*
 * Plays sound through three AudioSources: bgAudio for background music, and normalAudio and
 * otherAudio for effects loaded from Resources by the clip_* paths. Each effect call swaps the
 * clip and restarts its source, so a new effect cuts off the previous one on the same source,
 * while the two effect sources can sound together. Missing sources are skipped silently.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {

    public AudioSource bgAudio;

    public AudioSource normalAudio;

    public AudioSource otherAudio;

    public const string clip_bgm = "AudioClip/bg";

    public const string clip_button = "AudioClip/Button";

    public const string clip_star = "AudioClip/Star";

    public const string clip_cardStamp = "AudioClip/CardStamp";

    public const string clip_cardComeIn = "AudioClip/CardComeIn";

    public const string clip_coin = "AudioClip/Coin";

    public const string clip_collect = "AudioClip/Collect";

    public const string clip_reward = "AudioClip/Spin";

    public const string clip_hint = "AudioClip/Hint";

    public const string clip_gameover = "AudioClip/GameOver";

    public const string clip_singlecoin = "AudioClip/SingleCoin";

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// The isPlaying check keeps repeated calls from restarting the music from the beginning.
    /// </summary>
    public void PlayBGM()
    {
        if(bgAudio!=null)
        {
            if(!bgAudio.isPlaying)
            {
                bgAudio.Play();
            }
        }
    }

    public void StopBGM()
    {
        if (bgAudio != null)
        {
            if (bgAudio.isPlaying)
            {
                bgAudio.Stop();
            }
        }
    }

    public void PlayNorAudioByName(string clip_name)
    {
        if(normalAudio!=null)
        {
            normalAudio.clip = Resources.Load<AudioClip>(clip_name);
            normalAudio.Play();
        }
    }

    public void PlayOthAudioByName(string clip_name)
    {
        if (otherAudio != null)
        {
            otherAudio.clip = Resources.Load<AudioClip>(clip_name);
            otherAudio.Play();
        }
    }
}
