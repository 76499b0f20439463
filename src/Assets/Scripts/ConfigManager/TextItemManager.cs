/*
 * Loads a text table from an XML string on first use. Init stores the raw data and marks it
 * unparsed, and the first GetText or GetRandomTips call parses it once through Config. Each
 * config/field node fills an id-to-text map. Fields whose id starts with "tips" are also added to
 * a list of loading hints. A later Init clears the parsed flag, so the next lookup parses again.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// 文本表：TextConfig（config/field，属性 id、text）；id以"tips"开头的是加载提示
/// </summary>
public class TextItemManager
{
    private static TextItemManager _self;
    public static TextItemManager getInstance()
    {
        if (_self == null)
        {
            _self = new TextItemManager();
        }
        return _self;
    }

    private string mData;
    private bool mConfiged;
    private Dictionary<string, string> mTextDic = new Dictionary<string, string>();
    private List<string> mTips = new List<string>();

    public void Init(string data)
    {
        mData = data;
        mConfiged = false;
    }

    public void Config()
    {
        // When Init has not supplied data, this returns without parsing, so GetText returns the
        // key itself and GetRandomTips returns an empty string.
        if (mConfiged || mData == null)
        {
            return;
        }
        mTextDic.Clear();
        mTips.Clear();
        XmlDocument document = new XmlDocument();
        document.LoadXml(mData);
        foreach (XmlNode node in document.SelectNodes("config/field"))
        {
            string id = node.Attributes.GetNamedItem("id").Value;
            string text = node.Attributes.GetNamedItem("text").Value;
            // A duplicate id overwrites the earlier text in the map, but a duplicate "tips" id
            // still adds a second entry to the tips list.
            mTextDic[id] = text;
            if (id.StartsWith("tips"))
            {
                mTips.Add(text);
            }
        }
        mConfiged = true;
    }

    /// <summary>
    /// 取文本，没有时返回key
    /// </summary>
    public string GetText(string key)
    {
        Config();
        string text;
        if (mTextDic.TryGetValue(key, out text))
        {
            return text;
        }
        Debug.LogError("TextConfig has no key: " + key);
        return key;
    }

    /// <summary>
    /// 随机一条加载提示
    /// </summary>
    public string GetRandomTips()
    {
        Config();
        if (mTips.Count == 0)
        {
            return string.Empty;
        }
        // The integer overload of Random.Range excludes its upper bound, so with 3 tips the index
        // is 0, 1 or 2.
        return mTips[Random.Range(0, mTips.Count)];
    }
}
