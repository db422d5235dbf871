/*
 * Plays one-shot effects on a pool of sources and live reports on a dedicated source. It keeps
 * background music going by picking a random clip whenever the music source stops.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
    private static SoundManager m_instance=null;

    public AudioSource[] SfxSources;
    public AudioSource MusicSource;
    public AudioSource LiveReportSource;
    public AudioClip[] audioClips;

    public AudioClip popupSFX;
    public AudioClip DragPlayerStart;
    public AudioClip DragPlayerRelease;
    public AudioClip RowClick;
    public AudioClip cancelSFX;
    public AudioClip okSFX;
    public AudioClip popUpSFX;
    public AudioClip specialPopupSFX;
    public AudioClip MatchPopup;

    public static SoundManager Instance
    {
        get
        {
            return m_instance;
        }

    }

    /// <summary>
    /// Instance is null until Awake runs and then points at the most recently awakened manager.
    /// </summary>
    void Awake()
    {
        m_instance = this;
    }

    /// <summary>
    /// Uses the first idle source in array order; if every source is busy, the clip is dropped.
    /// </summary>
    public void PlaySFX(AudioClip clip)
    {
        foreach (AudioSource source in SfxSources)
        {
            if (!source.isPlaying)
            {
                source.clip = clip;
                source.Play();
                break;
            }

        }

    }
    public void PlayLiveReport(AudioClip clip)
    {
        LiveReportSource.clip = clip;
        LiveReportSource.Play();
    }
    public void MuteLiveReport(bool mute)
    {
        LiveReportSource.mute = mute;
    }
    public void ChangeMusic()
    {

    }
    public void OnEnable()
    {
        RandomPlay();
    }
    /// <summary>
    /// Random.Range with ints excludes the upper bound, so any index from 0 to Length-1 can be
    /// chosen. With no clips, it replays the clip already set.
    /// </summary>
    public void RandomPlay()
    {
        if (audioClips.Length > 0)
            MusicSource.clip = audioClips[Random.Range(0, audioClips.Length)];

        MusicSource.Play();
    }

    public void Update()
    {
        if (!MusicSource.isPlaying)
            RandomPlay();
    }
}
