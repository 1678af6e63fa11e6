/*
 * Reads monster cards from XML into monsterDic keyed by CardID, for lookup through GetMonsterConf
 * once Load has run, and builds monster name text keys by prefix.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

public class MonsterConfigManager
{
    public Dictionary<UInt16, MonsterConf> monsterDic = new Dictionary<UInt16, MonsterConf>();

    private MonsterConfigManager() { }
    private static MonsterConfigManager s_instance = null;
    public static MonsterConfigManager Instance()
    {
        if (s_instance == null) s_instance = new MonsterConfigManager();
        return s_instance;
    }

    public bool Load(string xmlFile_, bool loadfile)
    {
        XDocument xdoc = null;
        
        if (Application.platform == RuntimePlatform.Android)
        {
            WWW www = new WWW(xmlFile_);
            while (!www.isDone) { }

            if (www.text.Length > 0)
            {
                xmlFile_ = www.text;
                loadfile = false;
                Debug.Log("Monster Config xml length:" + xmlFile_.Length);
            }
        }

		if(!loadfile)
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
            // Created before the name check, so non-Card children produce an object that is never
            // stored.
            MonsterConf conf = new MonsterConf();
            if (sub.Name == "Card")
            {
                conf.id = Convert.ToUInt16(sub.Attribute("CardID").Value);//卡牌编号

                conf.level = Convert.ToByte(sub.Attribute("Level").Value);//等级

                conf.element = Convert.ToByte(sub.Attribute("Element").Value);//属性 0无属性 1水 2火 3雷 4土

                conf.attack = Convert.ToUInt16(sub.Attribute("Attack").Value);//怪物普通攻击力

                conf.skillId = Convert.ToUInt16(sub.Attribute("PassiveSkillID").Value);//怪物技能

                conf.iconName = Convert.ToUInt16(sub.Attribute("IconName").Value);
                
                // A repeated CardID throws ArgumentException, and so does a second Load of the
                // same file, as monsterDic is never cleared.
                monsterDic.Add(conf.id, conf);
            }
           
        }


        return true;
    }


    /// <summary>
    /// Returns false and a default conf_ for an unknown id instead of throwing.
    /// </summary>
    public bool GetMonsterConf(ushort id_, out MonsterConf conf_)
    {
        return monsterDic.TryGetValue(id_, out conf_);
    }
    /// <summary>
    /// Turns an id string into a text key by prefix, e.g. "12" becomes "monster_name_12", and
    /// replaces the caller's string through ref.
    /// </summary>
    public void GetMonsterName(ref string name_)
    {
        name_ = "monster_name_" + name_;
    }

}
