using UnityEngine;

/// <summary>
/// Plays the effects by clip name, one effect loop at a time and the game's music, and keeps the
/// sound and music settings in PlayerPrefs.
/// </summary>
public class AudioManager : MonoBehaviour
{

    #region Private Variable

    private static AudioManager instance;

    #endregion

    #region Public Variable

    public AudioClip[] audioClips;
    public AudioClip gameMusic;
    public AudioSource effectSource, loopSource, musicSource;

    #endregion

    #region Monobehavior Methods

    void Awake()
    {
        instance = this;
    }

    #endregion

    #region Public Events

    /// <summary>
    /// Plays the named clip once while sound is on; an unknown name plays nothing.
    /// </summary>
    public void PlayAudioClip(string clipName)
    {
        AudioClip clip = GetAudioClip(clipName);
        if (IsSound && clip != null)
        {
            effectSource.PlayOneShot(clip);
        }
    }

    /// <summary>
    /// Loops the named clip while sound is on, until StopAudio.
    /// </summary>
    public void PlayAudioClipInLoop(string clipName)
    {
        AudioClip clip = GetAudioClip(clipName);
        if (IsSound && clip != null)
        {
            loopSource.clip = clip;
            loopSource.loop = true;
            loopSource.Play();
        }
    }

    public void StopAudio()
    {
        loopSource.Stop();
    }

    public void StartInGameLoop(bool isMusic)
    {
        if (isMusic)
        {
            if (!musicSource.isPlaying)
            {
                musicSource.clip = gameMusic;
                musicSource.loop = true;
                musicSource.Play();
            }
        }
        else
        {
            musicSource.Stop();
        }
    }

    #endregion

    #region Private Methods

    private AudioClip GetAudioClip(string clipName)
    {
        for (int i = 0; i < audioClips.Length; i++)
        {
            if (audioClips[i] != null && audioClips[i].name == clipName)
            {
                return audioClips[i];
            }
        }
        return null;
    }

    #endregion

    #region Public Variables

    public static AudioManager Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// A missing key is saved as 1, so sound defaults to on. Switching it off also stops a loop.
    /// </summary>
    public bool IsSound
    {
        get
        {
            if (PlayerPrefs.HasKey("isSound") == false)
            {
                PlayerPrefs.SetInt("isSound", 1);
            }
            return PlayerPrefs.GetInt("isSound") != 0;
        }
        set
        {
            PlayerPrefs.SetInt("isSound", value ? 1 : 0);
            if (!value)
            {
                StopAudio();
            }
        }
    }

    /// <summary>
    /// A missing key is saved as 1, so music defaults to on; setting it starts or stops the music.
    /// </summary>
    public bool IsMusic
    {
        get
        {
            if (PlayerPrefs.HasKey("isMusic") == false)
            {
                PlayerPrefs.SetInt("isMusic", 1);
            }
            return PlayerPrefs.GetInt("isMusic") != 0;
        }
        set
        {
            PlayerPrefs.SetInt("isMusic", value ? 1 : 0);
            StartInGameLoop(value);
        }
    }

    #endregion

}
