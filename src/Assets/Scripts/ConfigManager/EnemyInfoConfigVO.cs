/*
 * Loads enemymodedetail_conf XML into EnemyInfoDetail entries keyed by modelid. Each entry holds a
 * position, a scale and Euler angles, decoded from comma-separated triples. GetData parses on
 * first use and returns null for an unknown id. AdaptModel copies an entry onto a Transform's
 * local position, scale and rotation.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Xml;
using System.Globalization;

public class EnemyInfoConfigVO : BaseConfigVO
{
	public string XmlName = "enemymodedetail_conf";


    private string mDebugPath = "force/config/enemymodedetail_conf";

    public EnemyInfoConfigVO()
    {

    }

    public string Data
    {
        set
        {
            if (IResManager.ResDebug)
            {
                TextAsset ta = Resources.Load(mDebugPath, typeof(TextAsset)) as TextAsset;
                mData = ta.text;
            }
            else
                mData = value;
        }
    }

    private string mData;
    private Dictionary<int, EnemyInfoDetail> mLocalDic;
    public override void Config()
    {
        if (!LocalConfiged)
        {
            mLocalDic = new Dictionary<int, EnemyInfoDetail>();

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(mData);

            string[] strs;
            XmlNodeList nodeList = xmlDoc.SelectNodes("config/field");
            foreach (XmlNode node in nodeList)
            {
                EnemyInfoDetail vo = new EnemyInfoDetail();
                // The dictionary key comes from the modelid attribute, not from an id attribute.
                vo.id = int.Parse(node.Attributes.GetNamedItem("modelid").Value);

                string sposition = node.Attributes.GetNamedItem("position").Value;
                // Each vector attribute is "x,y,z" parsed with InvariantCulture; for example
                // "0,1.5,-2" gives (0, 1.5, -2). Fewer than three parts throws, and extra parts
                // are ignored.
                strs = sposition.Split(new char[] { ',' });
                vo.position = new Vector3(float.Parse(strs[0], CultureInfo.InvariantCulture), float.Parse(strs[1], CultureInfo.InvariantCulture), float.Parse(strs[2], CultureInfo.InvariantCulture));

                string ssize = node.Attributes.GetNamedItem("size").Value;
                strs = ssize.Split(new char[] { ',' });
                vo.size = new Vector3(float.Parse(strs[0], CultureInfo.InvariantCulture), float.Parse(strs[1], CultureInfo.InvariantCulture), float.Parse(strs[2], CultureInfo.InvariantCulture));

                string sangel = node.Attributes.GetNamedItem("angel").Value;
                strs = sangel.Split(new char[] { ',' });
                // angel holds Euler angles in degrees, which AdaptModel turns into a rotation.
                vo.angel = new Vector3(float.Parse(strs[0], CultureInfo.InvariantCulture), float.Parse(strs[1], CultureInfo.InvariantCulture), float.Parse(strs[2], CultureInfo.InvariantCulture));

                // Add throws on a repeated modelid.
                mLocalDic.Add(vo.id,vo);
            }
            LocalConfiged = true;
        }
    }


    public EnemyInfoDetail GetData(int id)
    {
        if (!LocalConfiged)
        {
            Config();
        }
        if (mLocalDic.ContainsKey(id))
            return mLocalDic[id] as EnemyInfoDetail;

        return null;
    }

}

public class EnemyInfoDetail
{
    public int id;
    public Vector3 position;/**<位置*/
    public Vector3 size;
    public Vector3 angel;

    /// <summary>
    /// Writes local values, so the result is relative to the Transform's parent; Quaternion.Euler
    /// converts the degree triple into a rotation.
    /// </summary>
    public void AdaptModel(Transform go)
    {
        go.localPosition = position;
        go.localScale = size;
        go.localRotation = Quaternion.Euler(angel);
    }
}
