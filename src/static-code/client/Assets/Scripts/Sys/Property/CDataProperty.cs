/*
 * Stores named values; adding an existing name replaces its value, and a null name is ignored.
 */
using System.Collections.Generic;

/// <summary>
/// 可读的属性：属性名到值
/// </summary>
public class CDataProperty
{
    private Dictionary<string, object> mValues = new Dictionary<string, object>();

    public void Add(string name, object value)
    {
        if (name != null)
        {
            mValues[name] = value;
        }
    }
}
