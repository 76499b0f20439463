/*
 * Tracks the current and next scene names and switches scenes. LoadLevel flags loading, closes all
 * UI and unloads single resources. It then unloads the manager that matches the current scene name
 * and clears scene scripts. Finally it loads the "Loading" scene and leaves the target name in
 * mNextSceneName for that scene to read.
 */
using UnityEngine;

public static class SwitchLevel {

    private static string mCurrentSceneName = string.Empty;

    private static string mNextSceneName = string.Empty;

    public static string GetCurrentSceneName()
    {
        return mCurrentSceneName;
    }

    public static void SetCurrentSceneName(string name)
    {
        mCurrentSceneName = name;
    }

    public static string GetNextSceneName()
    {
        return mNextSceneName;
    }

    public static void LoadLevel(string name)
    {
        SceneScriptManager.SetLoadingState(true);
        UIManager.CloseAllUI();
        IResManager.Instance.UnLoadAllSingleRes();
        if (mCurrentSceneName == "Main") {
            MainSceneManager.GetInstance().UnLoad();
        } else if (mCurrentSceneName.Contains("Fight")) {
            FightManager.GetInstance().UnLoad();
        } else if (mCurrentSceneName == "Login") {
            LoginSceneManager.GetInstance().UnLoad();
        }
        SceneScriptManager.OnSceneLoad();
        mNextSceneName = name;
        Application.LoadLevel("Loading");
    }

    public static AsyncOperation LoadLevelAsync(string name)
    {
        SceneScriptManager.SetLoadingState(true);
        UIManager.CloseAllUI();
        SceneScriptManager.OnSceneLoad();
        // Loads the target scene directly, without the Loading scene or the resource and manager
        // unloads, and returns the AsyncOperation so the caller can track progress.
        AsyncOperation loadScene = Application.LoadLevelAsync(name);
        return loadScene;
    }
}
