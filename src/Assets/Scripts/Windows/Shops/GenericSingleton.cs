/*
 * Returns T's own public static Instance property through reflection when it exists and has type
 * T, so callers share that type's singleton. Otherwise it creates one T with the parameterless
 * constructor and caches it.
 */
using System.Reflection;

/// <summary>
/// 单例的通用取法：取T自己的静态Instance（如ConfigManager.Instance），没有时创建一个
/// </summary>
public class GenericSingleton<T> where T : class, new()
{
    private static T _self;

    public static T Instance
    {
        get
        {
            PropertyInfo own = typeof(T).GetProperty("Instance", BindingFlags.Public | BindingFlags.Static);
            // An Instance property of any other type fails this check, and the private cached
            // instance is used instead.
            if (own != null && own.PropertyType == typeof(T))
            {
                return (T)own.GetValue(null, null);
            }
            if (_self == null)
            {
                _self = new T();
            }
            return _self;
        }
    }
}
