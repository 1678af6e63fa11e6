/*
 * Reads skill definitions from XML into m_localSkillConf keyed by id, and records the id of every
 * Skill element read, in file order, in m_skillIdList. Most list-valued attributes are
 * colon-separated and become arrays, and ChessType becomes a bitmask. The three Get...Name helpers
 * only build text keys by prefix and do not touch the loaded tables. LoadSkillConf must run before
 * getSkillConfById finds anything.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;


public class SkillConfigManager
{
	/// <summary>
	/// 技能配置信息列表数组
	/// </summary>
	public Dictionary<UInt16,SkillConf> m_localSkillConf = new Dictionary<UInt16,SkillConf>();
    /// <summary>
    /// Receives an id for every Skill element, including ids the dictionary skipped as duplicates,
    /// so it can hold repeats.
    /// </summary>
    public List<UInt16> m_skillIdList = new List<UInt16>();
	
	private SkillConfigManager(){}
    private static SkillConfigManager s_instance = null;
    public static SkillConfigManager Instance()
    {
        if (s_instance == null) s_instance = new SkillConfigManager();
        return s_instance;
    }

	
	/// <summary>
	/// Returns false and a default data for an unknown id.
	/// </summary>
	public bool getSkillConfById(UInt16 id_, out SkillConf data)
	{
	 	return m_localSkillConf.TryGetValue(id_,out data); 	
	}

    /// <summary>
    /// Each helper rewrites the ref argument with a fixed prefix, e.g. "7" becomes "skill_name_7",
    /// "skill_desc_7" or "skill_title_7".
    /// </summary>
    public void GetSkillName(ref string strName_)
    {
        strName_ = "skill_name_" + strName_;
    }
    public void GetSkilldescName(ref string strName_)
    {
        strName_ = "skill_desc_" + strName_;
    }
    public void GetSkillTitleName(ref string strName_)
    {
        strName_ = "skill_title_" + strName_;
    }

	public bool LoadSkillConf(string xmlFile_, bool loadfile)
	{
		XDocument xdoc = null;
		
		// On Android the argument is fetched through WWW, spinning until done; non-empty text is
		// parsed as XML text, while empty text falls back to the caller's loadfile choice.
		if( Application.platform == RuntimePlatform.Android)
		{
			WWW www = new WWW(xmlFile_);
			while(!www.isDone)
			{
			}
			
			if( www.text.Length > 0 )
			{
				xmlFile_ = www.text;
				loadfile = false;
				Debug.Log("Skill Config xml length:" + xmlFile_.Length);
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
		
		if(xdoc == null)
			return false;
		
		
		XElement root = xdoc.Root;
		foreach(XElement sub in root.Elements())
		{
			if(sub.Name == "Skill")
			{
                SkillConf conf = new SkillConf();
				conf.id = Convert.ToUInt16(sub.Attribute("id").Value);//技能编号

				conf.skillType = Convert.ToByte(sub.Attribute("skillType").Value);//技能类型

				conf.skillProbability = Convert.ToSingle(sub.Attribute("skillProbability").Value, CultureInfo.InvariantCulture);//技能概率

				conf.preAndValue = Convert.ToByte(sub.Attribute("PerAndValue").Value);//技能是百分比还是数值

				conf.values = Convert.ToSingle(sub.Attribute("Value").Value, CultureInfo.InvariantCulture);//技能作用于的相关数值

				string chessType = sub.Attribute("ChessType").Value;
                string[] chessTypeList = chessType.Split(':');
                // Each chess type t sets bit t of the mask, and & 0x1F keeps the shift between 0
                // and 31, e.g. "1:3" gives 2 | 8 = 10 and "33" sets bit 1.
                for (byte i = 0; i < chessTypeList.Length; i++)
                {
                    conf.chessType |= 1 << (int.Parse( chessTypeList[i]) & 0x1F);//技能作用的棋子类型
                }
				 
				conf.maxLevel = Convert.ToByte(sub.Attribute("MaxLevel").Value);//最大等级

                conf.increaseLv = Convert.ToSingle(sub.Attribute("IncreaseLevel").Value, CultureInfo.InvariantCulture);//每级增加数值

                conf.formulaType = Convert.ToByte(sub.Attribute("FormulaType").Value);//公式

				string strConsume = sub.Attribute("SyntheticCardGold").Value;//合成消耗
				string[] consumeArr = strConsume.Split(':');
				// syntheticCost gets one entry per colon-separated value, however many there are.
				conf.syntheticCost = new float[consumeArr.Length];
				for ( int i = 0; i < consumeArr.Length ; i++)
				{
					conf.syntheticCost[i] = float.Parse( consumeArr[i], CultureInfo.InvariantCulture );
				}
				
				conf.atlasName = sub.Attribute("AtlasName").Value;//图集

				conf.iconName = Convert.ToUInt16(sub.Attribute("IconName").Value);//图标

				conf.skillDesc = sub.Attribute("SkillDesc").Value;//技能描述

                conf.effectFlag = sub.Attribute("EffectFlag").Value;//发射特效路径

                conf.effectRelease = sub.Attribute("EffectRelease").Value;//影响特效路径

                // Checked before the remaining attributes are parsed, so a repeated id is still
                // parsed in full and still throws if its later attributes are malformed.
                bool bNode = m_localSkillConf.ContainsKey(conf.id);

                string strUnlockType = sub.Attribute("UnlockType").Value;//解锁类型
   
                string[] unlockTypeArr = strUnlockType.Split(':');
                conf.unlockType = new ushort[unlockTypeArr.Length];
                for (int i = 0; i < unlockTypeArr.Length; i++)
                {
                    conf.unlockType[i] = ushort.Parse(unlockTypeArr[i]);
                }
                
                string strUnlockCondition = sub.Attribute("UnlockCondition").Value;//解锁条件
                string[] unlockConditionArr = strUnlockCondition.Split(':');
                conf.unlockCondition = new uint[unlockConditionArr.Length];
                for (int i = 0; i < unlockConditionArr.Length; i++)
                {
                    conf.unlockCondition[i] = uint.Parse(unlockConditionArr[i]);
                }

                
                //合成提升概率
                string strRate = sub.Attribute("SuccessRateGold").Value;
                // As with the other array attributes, a single value without colons yields a
                // one-element array.
                string[] rateArr = strRate.Split(':');
                conf.successRateGold = new ushort[rateArr.Length];
                for (int i = 0; i < rateArr.Length; ++i)
                {
                    conf.successRateGold[i] = ushort.Parse(rateArr[i]);
                }

                //钻石购买概率
                string strBaseLine = sub.Attribute("DiamondBaseLine").Value;
                string[] baseLineArr = strBaseLine.Split(':');
                conf.diamondBaseLine = new float[baseLineArr.Length];
                for (int i = 0; i < baseLineArr.Length; ++i)
                {
                    conf.diamondBaseLine[i] = float.Parse(baseLineArr[i], CultureInfo.InvariantCulture);
                }

                //技能效果
                string strEffectChess = sub.Attribute("SkillEffect").Value;
                string[] conditionArr = strEffectChess.Split(':');
                conf.effectChess = new byte[conditionArr.Length];
                for (int i = 0; i < conditionArr.Length; ++i)
                {
                    // Convert.ToByte throws OverflowException for a value above 255 and
                    // FormatException for non-numeric text.
                    conf.effectChess[i] = Convert.ToByte(conditionArr[i]);
                }

                conf.effectChessNum = Convert.ToByte(sub.Attribute("EffectChessNum").Value);

				// The first definition of an id wins; later ones are left out of the dictionary
				// but still appended to m_skillIdList.
				if(!bNode)
				{
					m_localSkillConf.Add(conf.id,conf);
				}

                m_skillIdList.Add(conf.id);
			}
		}
		return true;
	}
}
