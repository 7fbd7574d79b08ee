using AudioEnums;
using UnityEngine;

/// <summary>
/// Plays sounds and music on two AudioSources of one object made on first use. Clips are
/// Resources "Sounds/<SoundId>" and "Musics/<MusicId>". Sound plays only while Contains.IsSoundOn,
/// music only while Contains.IsMusicOn.
/// </summary>
public static class SoundManagerExtension
{
    private static AudioSource _SoundSource;

    private static AudioSource _MusicSource;

    private static void InitSources()
    {
        if (_SoundSource != null)
        {
            return;
        }
        GameObject go = new GameObject("SoundManager");
        Object.DontDestroyOnLoad(go);
        _SoundSource = go.AddComponent<AudioSource>();
        _MusicSource = go.AddComponent<AudioSource>();
    }

    public static void PlayAudioSound<T>(this T mono, SoundId id) where T : MonoBehaviour
    {
        if (!Contains.IsSoundOn)
        {
            return;
        }
        InitSources();
        _SoundSource.PlayOneShot(Resources.Load<AudioClip>("Sounds/" + id));
    }

    /// <summary>
    /// isLoop: the music repeats. isReplace: a music already playing is stopped for this one;
    /// otherwise a playing music is kept.
    /// </summary>
    public static void PlayAudioMusic(this MonoBehaviour mono, MusicId id, bool isLoop, bool isReplace)
    {
        InitSources();
        if (_MusicSource.isPlaying && !isReplace)
        {
            return;
        }
        _MusicSource.Stop();
        _MusicSource.clip = Resources.Load<AudioClip>("Musics/" + id);
        _MusicSource.loop = isLoop;
        if (Contains.IsMusicOn)
        {
            _MusicSource.Play();
        }
    }

    public static void SetStateSound(bool isOn)
    {
        InitSources();
        _SoundSource.mute = !isOn;
    }

    /// <summary>
    /// Off stops the music; on starts the last music again.
    /// </summary>
    public static void SetStateMusic(bool isOn)
    {
        InitSources();
        if (!isOn)
        {
            _MusicSource.Stop();
        }
        else if (_MusicSource.clip != null && !_MusicSource.isPlaying)
        {
            _MusicSource.Play();
        }
    }
}
