/*
 * Loads hero card definitions from XML into two views: a private dictionary for lookup by card id
 * and a public list in file order. Each Card element's colon-separated attributes are parsed into
 * arrays, and the attack values and coefficients must have exactly four entries each.
 * getHeroConfById answers lookups after LoadHeroConf has run. The name and description helpers
 * build language keys from a string.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using UnityEngine;

public class HeroConfigManager
{
    #region Singleton
    /// <summary>
    /// This constructor is public, unlike the other managers, so an instance made with new holds
    /// its own tables apart from the one Instance returns.
    /// </summary>
    public HeroConfigManager()
    {

    }

    static HeroConfigManager s_instance = null;
    public static HeroConfigManager Instance()
    {
        if (s_instance == null)
        {
            s_instance = new HeroConfigManager();
        }
        return s_instance;
    }
    #endregion

    /// <summary>
    /// Keyed by card id; the first card read for an id is the one kept.
    /// </summary>
    private Dictionary<ushort, HeroConf> m_localHeroConf = new Dictionary<ushort, HeroConf>();

    public List<HeroConf> m_localAllHeroConf = new List<HeroConf>();

    /// <summary>
    /// Returns false and sets data to its default when the id was not loaded.
    /// </summary>
    public bool getHeroConfById(ushort id_, out HeroConf data)
    {
        return m_localHeroConf.TryGetValue(id_, out data);
    }

    public void GetHeroName(ref string strName_)
    {
        // For example, "12" becomes "hero_name_12".
        strName_ = "hero_name_" + strName_;
    }

    public void GetHeroDesc(ref string strName_)
    {
        strName_ = "hero_desc_" + strName_;
    }

    public bool LoadHeroConf(string xmlFile_, bool loadfile)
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
                Debug.Log("heroConfig xml length:" + xmlFile_.Length);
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

            if (subNode.Name == "Card")
            {
                HeroConf confInfo = new HeroConf();
                confInfo.id = Convert.ToUInt16(subNode.Attribute("CardID").Value);
                confInfo.initLevel = Convert.ToByte(subNode.Attribute("InitLevel").Value);
                confInfo.maxLevel = Convert.ToByte(subNode.Attribute("MaxLevel").Value);


                string string1 = subNode.Attribute("BasicAttack").Value;
                string[] parray = string1.Split(':');
                // Exactly four values are required: "10:20:30" has three parts and makes the whole
                // load return false, while cards read before this one stay stored.
                if (parray.Length != 4)
                {
                    return false;
                }
                confInfo.attack = new ushort[parray.Length];
                for (byte i = 0; i < parray.Length; i++)
                {
                    confInfo.attack[i] = UInt16.Parse(parray[i]);
                }


                string string2 = subNode.Attribute("AttackCoefficient").Value;
                string[] parray2 = string2.Split(':');
                if (parray2.Length != 4)
                {
                    return false;
                }
                confInfo.attackCoefficient = new float[parray2.Length];
                for (byte i = 0; i < parray2.Length; i++)
                {
                    // float.Parse uses the invariant culture, so "1.5" reads the same in every
                    // locale.
                    confInfo.attackCoefficient[i] = float.Parse(parray2[i], CultureInfo.InvariantCulture);
                }

                string string3 = subNode.Attribute("SyntheticCardGold").Value;
                string[] parray3 = string3.Split(':');
                // This list may have any length, unlike the attack and coefficient lists.
                confInfo.baseSyntheticCostGold = new float[parray3.Length];
                for (int i = 0; i < parray3.Length; i++)
                {
                    confInfo.baseSyntheticCostGold[i] = float.Parse(parray3[i], CultureInfo.InvariantCulture);
                }

                // There are always ten skill slots, read from SkillID1 to SkillID10, and each of
                // these attributes must be present.
                confInfo.allSkillId = new ushort[10];
                confInfo.allSkillId[0] = Convert.ToUInt16(subNode.Attribute("SkillID1").Value);
                confInfo.allSkillId[1] = Convert.ToUInt16(subNode.Attribute("SkillID2").Value);
                confInfo.allSkillId[2] = Convert.ToUInt16(subNode.Attribute("SkillID3").Value);
                confInfo.allSkillId[3] = Convert.ToUInt16(subNode.Attribute("SkillID4").Value);
                confInfo.allSkillId[4] = Convert.ToUInt16(subNode.Attribute("SkillID5").Value);
                confInfo.allSkillId[5] = Convert.ToUInt16(subNode.Attribute("SkillID6").Value);
                confInfo.allSkillId[6] = Convert.ToUInt16(subNode.Attribute("SkillID7").Value);
                confInfo.allSkillId[7] = Convert.ToUInt16(subNode.Attribute("SkillID8").Value);
                confInfo.allSkillId[8] = Convert.ToUInt16(subNode.Attribute("SkillID9").Value);
                confInfo.allSkillId[9] = Convert.ToUInt16(subNode.Attribute("SkillID10").Value);

                string string4 = subNode.Attribute("UnlockType").Value;
                string[] parray4 = string4.Split(':');
                confInfo.unLockType = new ushort[parray4.Length];
                for (int i = 0; i < parray4.Length; i++)
                {
                    confInfo.unLockType[i] = ushort.Parse(parray4[i]);
                }

                string string5 = subNode.Attribute("UnlockCondition").Value;
                string[] parray5 = string5.Split(':');
                confInfo.unLockCondition = new uint[parray5.Length];
                for (int i = 0; i < parray5.Length; i++)
                {
                    confInfo.unLockCondition[i] = uint.Parse(parray5[i]);
                }

                string string6 = subNode.Attribute("DiamondBaseLine").Value;
                string[] parray6 = string6.Split(':');
                confInfo.diamondBaseLine = new float[parray6.Length];
                for (int i = 0; i < parray6.Length; i++)
                {
                    confInfo.diamondBaseLine[i] = float.Parse(parray6[i], CultureInfo.InvariantCulture);
                }

                string string7 = subNode.Attribute("SuccessRateGold").Value;
                string[] parray7 = string7.Split(':');
                // Kept as a List rather than an array; each entry must fit in a ushort.
                confInfo.successRateGold = new List<ushort>();
                for (int i = 0; i < parray7.Length; i++)
                {
                    confInfo.successRateGold.Add(ushort.Parse(parray7[i]));
                }

                confInfo.iconName = Convert.ToUInt16(subNode.Attribute("IconName").Value);

                // A repeated card id leaves the existing dictionary entry unchanged.
                bool b = m_localHeroConf.ContainsKey(confInfo.id);
                if (!b)
                {
                    m_localHeroConf.Add(confInfo.id, confInfo);
                }

                // Contains uses HeroConf's equality, so whether a repeated card also lands in the
                // list depends on how HeroConf compares.
                if (!m_localAllHeroConf.Contains(confInfo))
                {
                    m_localAllHeroConf.Add(confInfo);
                }
            }
        }
        return true;
    }
}
