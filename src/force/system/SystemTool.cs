using UnityEngine;

public class SystemTool
{
	#region 获取手机系统信息
	private AndroidJavaClass m_systemTool ;
	
	private SystemTool()
	{
		m_systemTool = new AndroidJavaClass("com.plugin.systemtool.SystemTool"); 
		if (m_systemTool == null) {
			Debug.Log("can't create instance of com.plugin.systemtool.SystemTool") ;
		}
	}
	
	private static SystemTool s_instance = null;
	
	public static SystemTool GetInstance()
	{
		if (s_instance == null){
			s_instance = new SystemTool();
		}
		return s_instance;
	}
	
	/// <summary>
	/// 获取虚拟机已经分配的总的内存,单位：M
	/// </summary>
	public long GetRunTimeTotalMemory()
	{
		if (m_systemTool != null) {
			return m_systemTool.CallStatic<long>("getTotalMemOfApp");
		}
		return 0;
	}
	
	/// <summary>
	/// 获取虚拟机剩余可以用的内存,单位：M
	/// </summary>
	public long GetRunTimeFreeMemory()
	{
		if (m_systemTool != null) {
			return m_systemTool.CallStatic<long>("getFreeMemOfApp");
		}
		return 0;
	}
	
	/// <summary>
	/// 获取虚拟机申请的最大内存
	/// </summary>
	public long GetRunTimeMaxMemory()
	{
		if (m_systemTool != null) {
			return m_systemTool.CallStatic<long>("getMaxMemOfApp");
		}
		return 0;
	}
	
	/// <summary>
	/// 获取虚拟机最大虚拟内存
	/// </summary>
	public float GetFloatValueTest()
	{
		if (m_systemTool != null) {
			return m_systemTool.CallStatic<float>("getMaxVirtualMemOfApp");
		}
		return 0;
	}
	
	public string GetAppVersion()
	{
		if (m_systemTool != null) {
			return m_systemTool.CallStatic<string>("getAppVersion");
		}
		return "unknown AppVersion";
	}
	
	public string GetOSVersion()
	{
		if (m_systemTool != null) {
			return m_systemTool.CallStatic<string>("getOSVersion");
		}
		return "unknown OSVersion";
	}
	
	public string GetProviderName()
	{
		if (m_systemTool != null)
		{
			return m_systemTool.CallStatic<string>("getProvidersName");
		}
		return "unknown Provider";
	}
	
	public string GetNetType()
	{
		if (m_systemTool != null)
		{
			return m_systemTool.CallStatic<string>("getNetType");
		}
		return "unknown NetType";
	}
	public string GetDeviceId()
	{
		if (m_systemTool != null)
		{
			return m_systemTool.CallStatic<string>("getProductId");
		}
		return "unknown eviceId";
	}
	
	public string GetMobileModel()
	{
		if (m_systemTool != null)
		{
			return m_systemTool.CallStatic<string>("getMobileModel");
		}
		return "unknown MobileModel";
	}
	
	public int GetMobilePlatform()
	{
#if UNITY_EDITOR
		return 0;
#elif UNITY_IPHONE
		return 3;
#elif UNITY_ANDROID
		return 1;
#else 
		return 1 ;
#endif
	}
	
	
	/*
	 * 获取系统的剩余内存,单位为byte(B)
	 */ 
	public long GetAvailMemory()
	{
		if (m_systemTool != null) {
			return m_systemTool.CallStatic<long>("getAvailMemory");
		}
		return -1 ;
	}
	
	/// <summary>
	/// 清理系统空间的接口,此方法非常吃资源。。。
	/// </summary>
	public void ClearSystemMemory()
	{
		if (m_systemTool != null) {
			m_systemTool.CallStatic("clearMemory");
		}
	}
	
	/// <summary>
	/// 调试虚拟内存： 保存虚拟内存完整版
	/// </summary>
	public void SaveVirtulMemState()
	{
	}
	
	#endregion
}
