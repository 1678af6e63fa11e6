/*
 * Reads tip entries from an XML config into a dictionary keyed by tip id and returns their text by
 * id, through a lazily created singleton. Loading uses the same Android WWW rule and
 * file-or-string choice as the text config loader.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml.Linq;
public class TipsConfigManager {
	private TipsConfigManager()
	{
	}
	public static TipsConfigManager s_instance = null;
	public static TipsConfigManager Instance()
	{
		if(s_instance == null)
			s_instance = new TipsConfigManager();
		return s_instance;
	}
	
	public bool LoadTipsConf(string xmlFile_,bool loadfile)
	{
        XDocument xdoc = null;

        //移动端
        if(Application.platform == RuntimePlatform.Android)
        {

            WWW w = new WWW(xmlFile_);
            while (!w.isDone) ;
            if (w.text.Length > 0)
            {
                xmlFile_ = w.text;
                loadfile = false;
                Debug.Log("tips xml length:" + xmlFile_.Length);
            }
        }

        if (!loadfile)
        {
            xdoc = XDocument.Parse(xmlFile_);
        }
        else
        {
            xdoc = XDocument.Load(xmlFile_);
        }
        if (xdoc == null)
            return false;
        XElement Content = xdoc.Root;
        foreach (XElement element in Content.Elements())
        {
            if (element.Name == "Tips")
            {
                // Each Tips element needs id, TipsType and TipsInfo; a missing or non-numeric
                // attribute throws. A repeated id, including one from loading twice, makes Add
                // throw.
                ushort id = ushort.Parse(element.Attribute("id").Value);
                byte type = byte.Parse(element.Attribute("TipsType").Value);
                String info = element.Attribute("TipsInfo").Value;
                TipsConf ttc;
                ttc = new TipsConf();
                ttc.id = id;
                ttc.TipsType = type;
                ttc.TipsInfo = info;
                m_tipsConfs.Add(ttc.id, ttc);
            }
        }
		return true;
	}
    public Dictionary<ushort, TipsConf> m_tipsConfs = new Dictionary<ushort, TipsConf>();

    /// <summary>
    /// Throws KeyNotFoundException for an id that was never loaded.
    /// </summary>
    public string GetTipsInfoById(ushort tipsId_)
    {
        return m_tipsConfs[tipsId_].TipsInfo;
    }
}
