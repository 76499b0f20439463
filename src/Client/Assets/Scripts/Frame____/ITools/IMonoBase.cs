/*
 * A plain class, not a Unity component, that mirrors the MonoBehaviour callbacks. Overrides should
 * call the base method so Awaked, Started and the time total keep updating.
 */
using UnityEngine;

public class IMonoBase
{
    public bool Activate = true;

    public bool DontDestroyOnLoad = false;
    
    public string ClassName = "IMonoBase";

    [HideInInspector]
    public bool Awaked = false;
    [HideInInspector]
    public bool Started = false;

    [HideInInspector]
    public float time = 0f;

    public virtual void Awake()
    {
        Awaked = true;
    }

    public virtual void Start()
    {
        Started = true;
    }

    public virtual void Update()
    {
        // Adds the frame's delta on each call, so time holds the seconds since the first Update.
        time += Time.deltaTime;
    }

    public virtual void FixedUpdate()
    {
       
    }
    public virtual void OnDestroy()
    {
       
    }
}
