/*
 * Singleton created on first getInstance: Init stores the name_conf text and marks it unparsed,
 * and the next Config or GetName splits its rows into first and second parts. Config does nothing
 * before Init or after a successful parse.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// 随机名字：name_conf（config/field，属性 type：1名字前段 2后段，name）
/// </summary>
public class RandomNameManager
{
    private static RandomNameManager _self;
    public static RandomNameManager getInstance()
    {
        if (_self == null)
        {
            _self = new RandomNameManager();
        }
        return _self;
    }

    private string mData;
    private bool mConfiged;
    private List<string> mFirst = new List<string>();
    private List<string> mSecond = new List<string>();

    public void Init(string data)
    {
        mData = data;
        mConfiged = false;
    }

    public void Config()
    {
        if (mConfiged || mData == null)
        {
            return;
        }
        // Clearing first makes a reparse after a new Init replace the old names instead of
        // appending.
        mFirst.Clear();
        mSecond.Clear();
        XmlDocument document = new XmlDocument();
        document.LoadXml(mData);
        foreach (XmlNode node in document.SelectNodes("config/field"))
        {
            string type = node.Attributes.GetNamedItem("type").Value;
            string name = node.Attributes.GetNamedItem("name").Value;
            // Any type other than "1", not only "2", goes to the second part.
            if (type == "1")
            {
                mFirst.Add(name);
            }
            else
            {
                mSecond.Add(name);
            }
        }
        mConfiged = true;
    }

    public bool GetConfiged()
    {
        return mConfiged;
    }

    /// <summary>
    /// 前段、后段各随机一个拼成名字
    /// </summary>
    public string GetName()
    {
        Config();
        // If either part is empty, for example before any Init, the result is an empty string.
        if (mFirst.Count == 0 || mSecond.Count == 0)
        {
            return string.Empty;
        }
        // Random.Range with ints excludes its maximum, so every index can be picked; 3 first parts
        // and 4 second parts give 12 possible names.
        return mFirst[Random.Range(0, mFirst.Count)] + mSecond[Random.Range(0, mSecond.Count)];
    }
}
