/*
 * Each LateUpdate, eases the camera toward its target plus a fixed offset and adds a random shake
 * that decays over time. It then sets the field of view from the scene's base value, the SetFov
 * offset and a skill close-up curve. Instance returns the last awakened controller; if there is
 * none, it attaches one to Camera.main, creating a camera if needed. SetTarget fixes the offset
 * only on its first non-null call, and later targets reuse it.
 */
using UnityEngine;

/// <summary>
/// 战斗主摄像机: 跟随目标, 震屏, 视野(fov)变化, 技能特写
/// 挂在战斗场景的主摄像机上; 场景里没有时, 第一次使用时挂到主摄像机(或新建的摄像机)上
/// </summary>
public class CameraController : MonoBehaviour
{
	//场景里摄像机与目标重合时用的偏移
	private static readonly Vector3 DefaultOffset = new Vector3 (0f, 9f, -9f);

	private const float FollowSpeed = 5f;

	private const float FovSpeed = 8f;

	private const float MinFov = 20f;

	private const float MaxFov = 120f;

	private static CameraController _self;

	private Camera mCamera;

	private Transform mTarget;

	private Vector3 mOffset;

	private bool mOffsetInited;

	private Vector3 mFollowPos;

	private float mBaseFov = 60f;

	private float mFov;

	//震屏
	private float mShakeDelay;

	private float mShakeTime;

	private float mShakeTotal;

	private float mShakeSize;

	//技能特写
	private float mPreviewTime;

	private float mPreviewTotal;

	private float mPreviewFov;

	public static CameraController Instance {
		get {
			if (_self == null) {
				Camera cam = Camera.main;
				GameObject go = cam != null ? cam.gameObject : new GameObject ("Main Camera", typeof(Camera));
				go.tag = "MainCamera";
				_self = go.AddComponent<CameraController> ();
			}
			return _self;
		}
	}

	void Awake ()
	{
		_self = this;
		mCamera = GetComponent<Camera> ();
		if (mCamera != null) {
			mBaseFov = mCamera.fieldOfView;
		}
		mFollowPos = transform.position;
	}

	void OnDestroy ()
	{
		if (_self == this) {
			_self = null;
		}
	}

	/// <summary>
	/// 跟随目标; 第一次设置时记下摄像机与目标的偏移
	/// </summary>
	public void SetTarget (Transform target)
	{
		mTarget = target;
		if (target == null || mOffsetInited) {
			return;
		}
		mOffsetInited = true;
		// A camera that starts within 1 unit of the target takes DefaultOffset instead and is
		// turned to look at the target along it.
		mOffset = mFollowPos - target.position;
		if (mOffset.magnitude < 1f) {
			mOffset = DefaultOffset;
			transform.rotation = Quaternion.LookRotation (-mOffset);
		}
		mFollowPos = target.position + mOffset;
	}

	/// <summary>
	/// 震屏
	/// </summary>
	/// <param name="anim">震屏动画名</param>
	/// <param name="time">时间</param>
	/// <param name="size">幅度</param>
	/// <param name="delay">延时</param>
	public void Shake (string anim, float time, float size, float delay)
	{
		if (anim == "idle" || time <= 0f) {
			return;
		}
		mShakeDelay = delay;
		mShakeTime = time;
		mShakeTotal = time;
		mShakeSize = size;
	}

	/// <summary>
	/// 改变视野: 在场景原来的 fov 上加上 fov
	/// </summary>
	public void SetFov (float fov)
	{
		mFov = fov;
	}

	/// <summary>
	/// 技能特写: 镜头拉近一会儿再回来, type 越大拉得越近越久 (0.5 秒和 5 度一级)
	/// </summary>
	public void PreviewSkillCamera (int type)
	{
		mPreviewTotal = 0.5f * type;
		mPreviewTime = mPreviewTotal;
		mPreviewFov = -5f * type;
	}

	void LateUpdate ()
	{
		float dt = Time.deltaTime;
		if (mTarget != null) {
			mFollowPos = Vector3.Lerp (mFollowPos, mTarget.position + mOffset, Mathf.Min (1f, FollowSpeed * dt));
		}
		Vector3 shake = Vector3.zero;
		if (mShakeDelay > 0f) {
			mShakeDelay -= dt;
		} else if (mShakeTime > 0f) {
			mShakeTime -= dt;
			// The amplitude falls linearly to zero; for example, size 0.4 over 1 second gives 0.2
			// halfway through.
			float size = mShakeSize * Mathf.Max (0f, mShakeTime) / mShakeTotal;
			shake = new Vector3 (Random.Range (-size, size), Random.Range (-size, size), Random.Range (-size, size));
		}
		transform.position = mFollowPos + shake;

		float fov = mBaseFov + mFov;
		if (mPreviewTime > 0f) {
			mPreviewTime -= dt;
			//前一半拉近, 后一半回来
			float t = 1f - Mathf.Abs (mPreviewTime / mPreviewTotal * 2f - 1f);
			fov += mPreviewFov * t;
		}
		if (mCamera != null) {
			fov = Mathf.Clamp (fov, MinFov, MaxFov);
			// The clamped fov is eased into the camera, so a short close-up may not reach its full
			// peak.
			mCamera.fieldOfView = Mathf.Lerp (mCamera.fieldOfView, fov, Mathf.Min (1f, FovSpeed * dt));
		}
	}
}
