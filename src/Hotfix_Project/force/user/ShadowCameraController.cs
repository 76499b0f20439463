/*
 * Keeps a camera at a fixed offset from a target, updating its position in LateUpdate. The static
 * Instance is the component that most recently ran Awake, or a new camera object built on first
 * access when none exists. The offset is recorded only on the first non-null SetTarget. If the
 * camera is within 1 unit of the target, it is moved 10 units above the target and turned to look
 * down.
 */
using UnityEngine;

/// <summary>
/// 影子摄像机: 从目标上方跟随目标, 拍目标的影子
/// 挂在战斗场景的影子摄像机上; 场景里没有时, 第一次使用时新建一个
/// </summary>
public class ShadowCameraController : MonoBehaviour
{
    //场景里摄像机与目标重合时用的偏移: 在目标正上方
    static readonly Vector3 DefaultOffset = new Vector3(0f, 10f, 0f);

    static ShadowCameraController _self;

    Transform mTarget;
    Vector3 mOffset;
    bool mOffsetInited = false;

    public static ShadowCameraController Instance
    {
        get
        {
            if (_self == null)
            {
                GameObject go = new GameObject("ShadowCamera", typeof(Camera));
                // AddComponent runs Awake, which also assigns _self.
                _self = go.AddComponent<ShadowCameraController>();
            }
            return _self;
        }
    }

    void Awake()
    {
        _self = this;
    }

    void OnDestroy()
    {
        if (_self == this)
        {
            _self = null;
        }
    }

    /// <summary>
    /// 跟随目标; 第一次设置时记下摄像机与目标的偏移
    /// </summary>
    public void SetTarget(Transform target)
    {
        mTarget = target;
        if (target == null || mOffsetInited)
        {
            return;
        }
        mOffsetInited = true;
        mOffset = transform.position - target.position;
        if (mOffset.magnitude < 1f)
        {
            mOffset = DefaultOffset;
            transform.rotation = Quaternion.LookRotation(-mOffset, Vector3.forward);
        }
        transform.position = target.position + mOffset;
    }

    void LateUpdate()
    {
        if (mTarget != null)
        {
            transform.position = mTarget.position + mOffset;
        }
    }
}
