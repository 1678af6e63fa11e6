/*
 * Reads mission settings from XML into m_mission keyed by mission id. Each Mission element
 * supplies rewards, a time limit, a nine-entry board random table and the same frozen-spread
 * settings as the level configs. Load returns false at the first mission whose chessRandom list
 * does not have nine entries, and keeps the missions already added.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
public class MissionConfigManager  {
    /// <summary>
    /// 任务配置信息列表
    /// </summary>
    public Dictionary<UInt16, MissionConf> m_mission = new Dictionary<UInt16, MissionConf>();

    private MissionConfigManager() { }
    private static MissionConfigManager s_instance = null;
    public static MissionConfigManager Instance()
    {
        if (s_instance == null) s_instance = new MissionConfigManager();
        return s_instance;
    }
    public bool Load(string xmlFile_, bool loadfile)
    {
        XDocument xdoc = null;

        if (Application.platform == RuntimePlatform.Android)
        {
            WWW www = new WWW(xmlFile_);
            while (!www.isDone)
            {
            }

            if (www.text.Length > 0)
            {
                xmlFile_ = www.text;
                loadfile = false;
                Debug.Log("Mission Config xml length:" + xmlFile_.Length);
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


        XElement root = xdoc.Root;
        foreach (XElement sub in root.Elements())
        {
            if (sub.Name == "Mission")
            {
                MissionConf conf = new MissionConf();

                conf.id = UInt16.Parse(sub.Attribute("id").Value);

                // The iconId attribute is stored as monsterId.
                conf.monsterId = UInt16.Parse(sub.Attribute("iconId").Value);

                conf.limitTime = byte.Parse(sub.Attribute("limitTime").Value);

                conf.passGrade = UInt32.Parse(sub.Attribute("passGrade").Value);

                conf.rewardType = byte.Parse(sub.Attribute("rewardType").Value);

                conf.rewardNum = UInt16.Parse(sub.Attribute("rewardNum").Value);

                string strRandom = sub.Attribute("chessRandom").Value;
                string[] randomArr = strRandom.Split(':');
                // Exactly nine colon-separated values are required, e.g.
                // "10:10:10:10:10:10:10:10:20" yields a chessRandom array of length 9.
                if (randomArr.Length != 9)
                    return false;
                conf.chessRandom = new ushort[randomArr.Length];
                for (byte k = 0; k < randomArr.Length; k++)
                {
                    conf.chessRandom[k] = ushort.Parse(randomArr[k]);
                }

                conf.frozenMaxNum = UInt16.Parse(sub.Attribute("frozenMaxNum").Value);
                conf.frozenStrikeProbability = UInt16.Parse(sub.Attribute("frozenStrikeProbability").Value);
                // Invariant culture makes "0.5" parse the same under any device locale.
                conf.frozenSpreadTime = Convert.ToSingle(sub.Attribute("frozenSpreadTime").Value, CultureInfo.InvariantCulture);
                string direction = sub.Attribute("frozenSpreadDirection").Value;
                // Directions are comma-separated; each non-zero d adds 1 << d to the mask, e.g.
                // "2,4" gives 4 + 16 = 20, and 0 adds nothing.
                string[] frozenDir = direction.Split(',');
                for (byte k = 0; k < frozenDir.Length; k++)
                {
                    byte dir = byte.Parse(frozenDir[k]);
                    if (dir != 0)
                        conf.frozenSpreadDirection += (byte)(1 << dir);
                }

                // A repeated mission id throws ArgumentException, including on a second Load,
                // since m_mission is never cleared.
                m_mission.Add(conf.id, conf);
            }
        }

        return true;
    }
}
