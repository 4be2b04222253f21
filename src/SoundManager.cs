using UnityEngine;

/// <summary>
/// Plays the music and the sounds named by their clip in Resources/Sounds. Sound and music are muted
/// apart, and both flags are kept in PlayerPrefs.
/// </summary>
public static class SoundManager
{
    private const string SoundMutedKey = "SoundMuted";
    private const string MusicMutedKey = "MusicMuted";
    private static AudioSource _music;
    private static AudioSource _sound;

    public static void PlayMusic(string name)
    {
        Init();
        _music.clip = Resources.Load<AudioClip>("Sounds/" + name);
        _music.Play();
    }

    public static void PlaySound(string name)
    {
        Init();
        _sound.PlayOneShot(Resources.Load<AudioClip>("Sounds/" + name));
    }

    public static bool GetSoundMuted()
    {
        return PlayerPrefs.GetInt(SoundMutedKey) == 1;
    }

    public static void SetSoundMuted(bool muted)
    {
        PlayerPrefs.SetInt(SoundMutedKey, muted ? 1 : 0);
        if (_sound) _sound.mute = muted;
    }

    public static bool GetMusicMuted()
    {
        return PlayerPrefs.GetInt(MusicMutedKey) == 1;
    }

    public static void SetMusicMuted(bool muted)
    {
        PlayerPrefs.SetInt(MusicMutedKey, muted ? 1 : 0);
        if (_music) _music.mute = muted;
    }

    /// <summary>
    /// Both sources live on one hidden object, made again if the scene was cleared.
    /// </summary>
    private static void Init()
    {
        if (_music)
        {
            return;
        }
        GameObject go = new GameObject("SoundManager");
        go.hideFlags = HideFlags.HideInHierarchy;
        _music = go.AddComponent<AudioSource>();
        _music.loop = true;
        _music.mute = GetMusicMuted();
        _sound = go.AddComponent<AudioSource>();
        _sound.mute = GetSoundMuted();
    }
}
