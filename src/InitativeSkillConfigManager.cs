/*
 * Reads active skill XML: each InitativeSkill element becomes an InitativeSkillConf stored in
 * initativeSkillDic under its id, and other children of the root are skipped. Floats are parsed
 * with the invariant culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using UnityEngine;

public class InitativeSkillConfigManager
{
    /// <summary>
    /// Add throws on a repeated id and Load never clears this table, so a second Load of the same
    /// file throws ArgumentException.
    /// </summary>
    public Dictionary<uint, InitativeSkillConf> initativeSkillDic = new Dictionary<uint, InitativeSkillConf>();

    private InitativeSkillConfigManager()
    {
    }
    

    static InitativeSkillConfigManager s_instance = null;
    public static InitativeSkillConfigManager Instance()
    {
        if (s_instance == null)
        {
            s_instance = new InitativeSkillConfigManager();
        }
        return s_instance;
    }

    /// <summary>
    /// 取得多语言名称列表中的initative skill名称
    /// </summary>
    /// <param name="strName_"></param>
    public void GetInitativeSkillName(ref string strName_)
    {
        // For example, "4" becomes "initative_skill_name_4".
        strName_ = "initative_skill_name_" + strName_;
    }

    public bool Load(string xmlFile_, bool loadfile)
    {
        XDocument doc = null;
        if (Application.platform == RuntimePlatform.IPhonePlayer)// IPhone系统
        {
            WWW www = new WWW(xmlFile_);
            while (!www.isDone)
            {
            }
            if (www.text.Length > 0)
            {
                xmlFile_ = www.text;
                loadfile = false;
                Debug.Log("Initative Skill Config xml length:" + xmlFile_.Length);
            }
        }

        if (loadfile == false)
        {
            doc = XDocument.Parse(xmlFile_);
        }
        else
        {
            doc = XDocument.Load(xmlFile_);
        }
        if (doc == null)
        {
            return false;
        }

        XElement rootNode = doc.Root;
        foreach (XElement subNode in rootNode.Elements())
        {
         
            // A conf is made for every child but is only filled and stored when the element name
            // matches.
            InitativeSkillConf confInfo = new InitativeSkillConf();
            if (subNode.Name == "InitativeSkill")
            {
                confInfo.id = Convert.ToUInt32(subNode.Attribute("id").Value);
                confInfo.name = subNode.Attribute("name").Value;
                confInfo.power = Convert.ToUInt16(subNode.Attribute("power").Value);
                confInfo.additionalType = Convert.ToByte(subNode.Attribute("additionalType").Value);
                // Convert.ToSingle uses the invariant culture for the decimal separator.
                confInfo.additionalValue = Convert.ToSingle(subNode.Attribute("additionalValue").Value, CultureInfo.InvariantCulture);
                confInfo.statueType = Convert.ToByte(subNode.Attribute("statusType").Value);
                confInfo.statusPerDamge = Convert.ToSingle(subNode.Attribute("statusPerDamge").Value, CultureInfo.InvariantCulture);
                // Convert.ToByte throws OverflowException above 255, and a missing attribute
                // throws before anything is added.
                confInfo.statusKeepNumber = Convert.ToByte(subNode.Attribute("statusKeepNumber").Value);

                initativeSkillDic.Add(confInfo.id, confInfo);
            }
        }
        return true;
    }
}
