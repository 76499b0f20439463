/*
 * Owns one looping background-music AudioSource on a GameObject that survives scene loads. The
 * source is created on first use with the stored volume. Play swaps the clip and starts it only
 * when not paused and the music setting equals 1. Pause sets a flag that both Play and Resume
 * check. Resume restarts playback only if a clip is set, music is on and nothing is already
 * playing.
 */
using UnityEngine;

/// <summary>
/// 场景背景音乐：循环播放，音乐关闭或暂停时不播
/// </summary>
public class SceneBGSoundManager
{
    private static SceneBGSoundManager _self;
    public static SceneBGSoundManager Instance
    {
        get
        {
            if (_self == null)
            {
                _self = new SceneBGSoundManager();
            }
            return _self;
        }
    }

    private AudioSource mSource;
    private float mVolume = 1f;
    private bool mPaused;

    private AudioSource GetSource()
    {
        if (mSource == null)
        {
            GameObject go = new GameObject("SceneBGSound");
            Object.DontDestroyOnLoad(go);
            mSource = go.AddComponent<AudioSource>();
            mSource.loop = true;
            mSource.volume = mVolume;
        }
        return mSource;
    }

    public void Play(Object clip)
    {
        AudioSource source = GetSource();
        source.clip = clip as AudioClip;
        // Stopping first makes the new clip start from the beginning, and keeps the old clip
        // silent when music is off or paused.
        source.Stop();
        if (!mPaused && IHelp.GetMusic() == 1)
        {
            source.Play();
        }
    }

    public void Pause()
    {
        mPaused = true;
        if (mSource != null)
        {
            mSource.Pause();
        }
    }

    public void Resume()
    {
        mPaused = false;
        if (mSource != null && mSource.clip != null && IHelp.GetMusic() == 1 && !mSource.isPlaying)
        {
            mSource.Play();
        }
    }

    public void SetVolume(float volume)
    {
        // The volume is kept in a field so that a source created later by GetSource starts at this
        // value.
        mVolume = volume;
        if (mSource != null)
        {
            mSource.volume = volume;
        }
    }

    public void Destroy()
    {
        if (mSource != null)
        {
            Object.Destroy(mSource.gameObject);
            // Clearing the reference lets GetSource build a fresh object on the next Play.
            mSource = null;
        }
    }
}
