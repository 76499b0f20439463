/*
 * Parses the sign-in XML into SignData records keyed by their raw sign string, and GetSignData
 * runs Config on first use. An unknown key returns null.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class SignConfigVO : BaseConfigVO
{
	private string mData;
	public string XmlName = "sign_conf";
	private string mDebugPath = "force/config/sign_conf";

	private Dictionary<string, SignData> mLocalDic = null;

	public string Data
	{
		set
		{
			if (IResManager.ResDebug)
			{
				TextAsset textAsset = Resources.Load(mDebugPath, typeof(TextAsset)) as TextAsset;
				mData = textAsset.text;
			}
			else
			{
				mData = value;
			}
		}
	}

	public override void Config()
	{
		if (!LocalConfiged)
		{
			mLocalDic = new Dictionary<string, SignData>();

			XmlDocument document = new XmlDocument();
			document.LoadXml(mData);
			XmlNodeList signlist = document.SelectNodes("config/field");

			foreach (XmlNode node2 in signlist)
			{
				SignData signData = new SignData();

				string sign = node2.Attributes.GetNamedItem("sign").Value;
				// The sign value must be two integers joined by '-'. For example, "3-2" gives day
				// 3 and vip 2, while a value with no dash makes signValues[1] throw.
				string[] signValues = sign.Split('-');
				signData.day = int.Parse(signValues[0]);
				signData.vip = int.Parse(signValues[1]);
				signData.item = int.Parse(node2.Attributes.GetNamedItem("item").Value);
				signData.num = int.Parse(node2.Attributes.GetNamedItem("num").Value);

				// The key is the unsplit string, so lookups must use the same text; "03-2" would
				// not match "3-2".
				mLocalDic.Add(sign, signData);
			}

			LocalConfiged = true;
		}
	}

	public SignData GetSignData(string sign)
	{
		if (!LocalConfiged)
			Config();

		if (mLocalDic.ContainsKey(sign))
		{
			return mLocalDic[sign];
		}

		return null;
	}
}
//------------------------------------------------------------------------------------//

public class SignData
{
	public int day;
	public int vip;
	public int item;
	public int num;
}
