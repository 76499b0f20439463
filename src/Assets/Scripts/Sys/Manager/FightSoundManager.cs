/*
 * Plays combat sounds on a "FightSound" GameObject created on first use, loading clips through the
 * resource manager by path and asset bundle name. Each one-shot sound gets its own AudioSource,
 * which is destroyed after the clip length, so several can overlap. The static sound reuses a
 * single source and is skipped while that source is still playing. Both paths return early unless
 * the sound setting equals 1, and Destroy drops the root and the cached source so the next call
 * rebuilds them.
 */
using UnityEngine;

/// <summary>
/// 战斗音效：音效打开时播放；静态音效（如脚步）同一时间只播一个
/// </summary>
public class FightSoundManager
{
    private static FightSoundManager _self;
    public static FightSoundManager Instance
    {
        get
        {
            if (_self == null)
            {
                _self = new FightSoundManager();
            }
            return _self;
        }
    }

    private GameObject mRoot;
    private AudioSource mStaticSource;
    private string mStaticSoundPath = string.Empty;

    private GameObject GetRoot()
    {
        if (mRoot == null)
        {
            mRoot = new GameObject("FightSound");
        }
        return mRoot;
    }

    private AudioClip LoadClip(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            return null;
        }
        return IResManager.Instance.GetRes(path, ComTool.GetABNameByPath(path)) as AudioClip;
    }

    public void PlaySound(string path)
    {
        if (IHelp.GetSound() != 1)
        {
            return;
        }
        AudioClip clip = LoadClip(path);
        if (clip == null)
        {
            return;
        }
        AudioSource source = GetRoot().AddComponent<AudioSource>();
        source.clip = clip;
        source.Play();
        // If a clip reports zero length, the source is kept for one second instead of being
        // removed at once.
        Object.Destroy(source, clip.length > 0 ? clip.length : 1f);
    }

    public void SetStaticSoundPath(string path)
    {
        mStaticSoundPath = path;
    }

    public void PlayStaticSound()
    {
        if (IHelp.GetSound() != 1)
        {
            return;
        }
        if (mStaticSource == null)
        {
            mStaticSource = GetRoot().AddComponent<AudioSource>();
        }
        if (mStaticSource.isPlaying)
        {
            return;
        }
        // The path set by SetStaticSoundPath is loaded again on each start, so a new path takes
        // effect once the previous clip has finished.
        mStaticSource.clip = LoadClip(mStaticSoundPath);
        if (mStaticSource.clip != null)
        {
            mStaticSource.Play();
        }
    }

    public void Destroy()
    {
        if (mRoot != null)
        {
            Object.Destroy(mRoot);
        }
        mRoot = null;
        mStaticSource = null;
    }
}
