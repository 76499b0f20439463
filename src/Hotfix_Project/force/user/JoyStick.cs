/*
 * Turns press and drag events into move commands for the main role. OnPress starts tracking, and
 * OnDrag adds up the drag offset, limited to a 100 pixel circle. While the offset is past the 10
 * pixel dead zone, Update sends a move command every frame with a camera-relative ground
 * direction. Pause, fight end and the win action block those commands. Release, called on letting
 * go or by SetPause, clears the offset and sends one stop command.
 */
using UnityEngine;

/// <summary>
/// 摇杆(UI Root 下的 InputManager): 按住拖动时主角朝拖动的方向(相对主摄像机)移动, 松开停下
/// 新手引导讲解时暂停
/// </summary>
public class JoyStick : MonoBehaviour
{
    const int Command_Move = 100;
    const int Command_StopMove = 101;
    const float Radius = 100f;      //摇杆最大的拖动距离(像素)
    const float DeadZone = 10f;     //拖动小于这个距离不移动

    bool mPause = false;
    bool mPressed = false;
    Vector2 mOffset = Vector2.zero;

    public void SetPause()
    {
        mPause = true;
        Release();
    }

    public void SetResume()
    {
        mPause = false;
    }

    void OnPress(bool pressed)
    {
        if (pressed)
        {
            if (mPause) return;
            mPressed = true;
            mOffset = Vector2.zero;
        }
        else
        {
            Release();
        }
    }

    void OnDrag(Vector2 delta)
    {
        if (!mPressed) return;
        mOffset += delta;
        if (mOffset.magnitude > Radius)
        {
            // For example, an offset of (300, 400) with length 500 is scaled to (60, 80).
            mOffset = mOffset.normalized * Radius;
        }
    }

    void Update()
    {
        if (!mPressed || mPause) return;
        if (IHelp.GetGamePause() || IHelp.GetFightOver() || IHelp.GetPlayWinAction()) return;
        if (mOffset.magnitude < DeadZone) return;
        RoleController ctr = CommandManager.GetInstance().GetMainRoleController();
        if (ctr == null) return;
        ctr.SendCommand(Command_Move, GetMoveDirection());
    }

    /// <summary>
    /// 摇杆的方向换成地面上的方向: 向上是摄像机的前方
    /// </summary>
    Vector3 GetMoveDirection()
    {
        Transform cam = CameraController.Instance.transform;
        Vector3 forward = cam.forward;
        forward.y = 0;
        // When the camera looks straight down its horizontal forward is near zero, so its up
        // vector is used instead, with world forward as the last fallback.
        if (forward.sqrMagnitude < 0.0001f)
        {
            forward = cam.up;
            forward.y = 0;
        }
        if (forward.sqrMagnitude < 0.0001f)
        {
            forward = Vector3.forward;
        }
        forward.Normalize();
        // Right is forward turned 90 degrees clockwise seen from above, so forward (0,0,1) gives
        // right (1,0,0).
        Vector3 right = new Vector3(forward.z, 0, -forward.x);
        Vector3 dir = right * mOffset.x + forward * mOffset.y;
        return dir.normalized;
    }

    void Release()
    {
        // The guard means the stop command is sent only once per press.
        if (!mPressed) return;
        mPressed = false;
        mOffset = Vector2.zero;
        RoleController ctr = CommandManager.GetInstance().GetMainRoleController();
        if (ctr != null)
        {
            ctr.SendCommand(Command_StopMove);
        }
    }
}
