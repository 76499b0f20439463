/*
 * Singleton controller for story screens. SetStoryId stores the story id and a completion
 * callback. InitUI hides the rest of the interface and opens the story view, and DestroyUI
 * restores the interface and then runs the callback once.
 */
using UnityEngine;

public class StoryController : IController 
{
    private int mStoryId;
    private VoidDelegate mCallBack;

    private StoryController() { }
    private static StoryController _self = null;
    public static StoryController getInstance()
    {
        if (_self == null)
        {
            _self = new StoryController();
        }
        return _self;
    }

    public override int GetAnchor()
    {
        return 4;
    }

    public override bool GetPop()
    {
	
        return true;
    }

    public override int GetPopEffect()
    {
        return 0;
    }

    public override Vector3 GetOffset()
    {
        return Vector3.zero;
    }

    public override string GetUIPath()
    {
        return "force/ui/storyui/storyui";
    }

    public  void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }
        UIStory ui = new UIStory();
        // Click press on the fight controller is switched off and all UI hidden before the story
        // view is created. This order keeps the new view out of the hide.
        FightHeroController.getInstance().SetClickPress(false);
        UIManager.HideAllUI();
        base.InitUI(ui);
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
        // Other UI is shown again before the callback runs, so the callback sees the restored
        // interface. The callback is then cleared so it cannot fire twice.
        UIManager.ShowAllUI();
        if (mCallBack != null) {
            mCallBack();
            mCallBack = null;
        }
    }

    public void SetStoryId(int id,VoidDelegate callback) {
        mStoryId = id;
        mCallBack = callback;
    }

    public int GetStoryId() {
        return mStoryId;
    }
}
