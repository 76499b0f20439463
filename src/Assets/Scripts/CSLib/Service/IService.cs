/*
 * Base class for services whose Start and Stop set two public flags to opposite values; subclasses
 * read them to ignore repeated calls.
 */
using UnityEngine;

public class IService
{
	public const string NotificationDefine = "IService_NotificationDefine";
	
	public 	bool 	Started = false;
	public	bool 	Stoped = false;
	
	public virtual void Start() 
	{
		Started = true;
		Stoped = false;
	}
	
	public virtual void Stop() 
	{
		Stoped = true;
		Started = false;
	}
	
}

public class IServiceNotificationData
{
	public string msg;
	public object data;
}
