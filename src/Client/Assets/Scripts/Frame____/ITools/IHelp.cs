/*
 * Holds process-wide static settings and fight-state flags, along with helpers for cameras, layers
 * and number and time formatting. SetSettings reads the sound, music and effect values from
 * PlayerPrefs, forces each into its allowed range and pauses or resumes background music. The
 * getters return the cached values, so values saved to PlayerPrefs are seen only after SetSettings
 * runs again. The pause, fight-over and win-action flags are plain setters and getters that other
 * components poll every frame.
 */
using System;
using UnityEngine;

/// <summary>
/// 通用帮助：设置、战斗状态、相机、格式化
/// </summary>
public static class IHelp
{
    private static int mSound = 1;//音效 1开 0关
    private static int mMusic = 1;//音乐 1开 0关
    private static int mEffect = 3;//特效 1低 2中 3高
    private static bool mGamePause;
    private static bool mFightOver;
    private static bool mPlayWinAction;

    /// <summary>
    /// 读取设置（音效、音乐、特效）并生效
    /// </summary>
    public static void SetSettings()
    {
        int sound = PlayerPrefs.GetInt("game_sound", -1);
        int music = PlayerPrefs.GetInt("game_music", -1);
        int effect = PlayerPrefs.GetInt("game_effect", -1);
        // Missing keys read as -1, so anything except an explicit 0 means on. An effect level
        // outside 1–3 falls back to 3.
        mSound = sound == 0 ? 0 : 1;
        mMusic = music == 0 ? 0 : 1;
        mEffect = effect >= 1 && effect <= 3 ? effect : 3;
        if (mMusic == 1)
        {
            SceneBGSoundManager.Instance.Resume();
        }
        else
        {
            SceneBGSoundManager.Instance.Pause();
        }
    }

    public static int GetSound()
    {
        return mSound;
    }

    public static int GetMusic()
    {
        return mMusic;
    }

    public static int GetEffect()
    {
        return mEffect;
    }

    public static void SetGamePause(bool pause)
    {
        mGamePause = pause;
    }

    public static bool GetGamePause()
    {
        return mGamePause;
    }

    public static void SetFightOver(bool over)
    {
        mFightOver = over;
    }

    public static bool GetFightOver()
    {
        return mFightOver;
    }

    public static void SetPlayWinAction(bool play)
    {
        mPlayWinAction = play;
    }

    public static bool GetPlayWinAction()
    {
        return mPlayWinAction;
    }

    /// <summary>
    /// UI相机：UI Root下的相机
    /// </summary>
    public static Camera GetUICamera()
    {
        // Searches for the "UI Root" object on every call and returns null when it is absent.
        GameObject root = GameObjectTool.Find("UI Root");
        if (root == null)
        {
            return null;
        }
        return root.GetComponentInChildren<Camera>();
    }

    public static Camera GetMainCamera()
    {
        return Camera.main;
    }

    /// <summary>
    /// 场景中的位置换算到UI上的位置
    /// </summary>
    public static Vector3 Pos3Dto2D(Vector3 pos)
    {
        Camera main = GetMainCamera();
        Camera ui = GetUICamera();
        if (main == null || ui == null)
        {
            return Vector3.zero;
        }
        Vector3 screen = main.WorldToScreenPoint(pos);
        // Depth is dropped so the screen point is converted on the UI camera's own plane. The
        // method returns Vector3.zero if either camera is missing.
        screen.z = 0;
        Vector3 uiPos = ui.ScreenToWorldPoint(screen);
        uiPos.z = 0;
        return uiPos;
    }

    /// <summary>
    /// 设置层（含子节点）
    /// </summary>
    public static void SetLayer(Transform trans, int layer)
    {
        trans.gameObject.layer = layer;
        // Recurses depth-first, so every descendant at any depth gets the same layer.
        foreach (Transform child in trans)
        {
            SetLayer(child, layer);
        }
    }

    /// <summary>
    /// 秒数格式化为 分:秒
    /// </summary>
    public static string GetTimeFormal(int seconds)
    {
        if (seconds < 0) seconds = 0;
        // For example, 125 gives "02:05". Negative values show "00:00", and minutes are not
        // capped, so 6000 gives "100:00".
        return string.Format("{0:D2}:{1:D2}", seconds / 60, seconds % 60);
    }

    /// <summary>
    /// 通关用时（秒）格式化为 时:分:秒
    /// </summary>
    public static string GetRankTime(int seconds)
    {
        if (seconds < 0) seconds = 0;
        // For example, 3725 gives "01:02:05", because 3725/3600 = 1, 3725/60 % 60 = 2 and 3725 %
        // 60 = 5.
        return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds / 60 % 60, seconds % 60);
    }

    /// <summary>
    /// 数字格式化：十万以上以千计
    /// </summary>
    public static string GetNumFormat(int num)
    {
        if (num >= 100000)
        {
            // Integer division truncates, so 123456 gives "123K". Values below 100000, including
            // negatives, print in full.
            return (num / 1000) + "K";
        }
        return num.ToString();
    }

    /// <summary>
    /// 保留dot位小数
    /// </summary>
    public static string GetFloatDot(float num, int dot)
    {
        // Uses a fixed-point format string, so 3.14159 with dot 2 gives "3.14".
        return num.ToString("F" + dot);
    }
}
