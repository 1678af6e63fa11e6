/*
 * Reads level settings from an XML file or XML text into InstanceConf records and files each one
 * under its id, both in one table holding every level and in one of three tables picked by id
 * range. Load must run before any lookup, and the getters below read only the all-levels table. On
 * Android the argument is first fetched with WWW and, when that yields text, parsed as XML text
 * instead of loaded as a file. Parsing stops at the first entry that fails a list check and
 * returns false, leaving the entries read so far in the tables.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Globalization;

public class InstanceConfigManager
{
	//关卡配置信息列表
	public Dictionary<ushort, InstanceConf> m_instances = new Dictionary<ushort, InstanceConf>();
	
	//普通难度关卡配置信息ID列表
	public Dictionary<ushort, InstanceConf> m_generalInstances = new Dictionary<ushort, InstanceConf>();//id 1-100

	//困难难度关卡配置信息ID列表
	public Dictionary<ushort, InstanceConf> m_diffcultInstances = new Dictionary<ushort, InstanceConf>();//id 1001-1100

	//炼狱难度关卡配置信息列表
	public Dictionary<ushort, InstanceConf> m_purgatoryInstances = new Dictionary<ushort, InstanceConf>();//id 2001-2100

	
	private InstanceConfigManager(){}
    private static InstanceConfigManager s_instance = null;
    /// <summary>
    /// Creates the shared manager on first call and returns that same object afterwards, so tables
    /// filled by Load stay visible to every caller.
    /// </summary>
    public static InstanceConfigManager Instance()
    {
        if (s_instance == null) s_instance = new InstanceConfigManager();
        return s_instance;
    }


	/// <summary>
	/// loadfile true means xmlFile_ is a path for XDocument.Load, and false means it already holds
	/// XML text; the tables are never cleared, so loading the same ids twice throws from
	/// Dictionary.Add.
	/// </summary>
	public bool Load(string xmlFile_, bool loadfile)
	{
		XDocument xdoc = null;
		
		// On Android the argument is read through WWW, spinning until the request finishes;
		// non-empty text replaces the argument and switches to parsing, while empty text keeps the
		// caller's loadfile choice.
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
				Debug.Log("Instance Config xml length:" + xmlFile_.Length);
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
		// Only children named Instance are read, and other elements are skipped.
		foreach(XElement sub in root.Elements())
		{
			if(sub.Name == "Instance")
			{
				InstanceConf conf = new InstanceConf();
				conf.id = UInt16.Parse( sub.Attribute("id").Value );
                conf.type = byte.Parse(sub.Attribute("type").Value);
				conf.stamina = byte.Parse( sub.Attribute("stamina").Value );
				conf.star = UInt32.Parse(sub.Attribute("Star1").Value);
                conf.star1 = UInt32.Parse(sub.Attribute("Star2").Value);
                conf.star2 = UInt32.Parse(sub.Attribute("Star3").Value);

                conf.startRewardType = UInt16.Parse(sub.Attribute("starRewardType").Value);
                conf.startRewardNum = UInt32.Parse(sub.Attribute("starRewardNum").Value);

				conf.gold = UInt16.Parse(sub.Attribute("dropGold").Value);


                string monId = sub.Attribute("instanceMonster").Value;
				// The three colon lists describe one monster per position, so their counts must
				// match or Load returns false; e.g. ids "5:7", levels "3:4" and steps "1.5:2" give
				// monster 5 at level 3 with step 1.5 and monster 7 at level 4 with step 2.
				string[] ids = monId.Split (':');
				if (ids.Length < 1) {
					return false;}

                string monLvl = sub.Attribute("monsterLevel").Value;
				string[] lvls = monLvl.Split (':');
				if (lvls.Length != ids.Length)
				{
					return false;
				}

                string monStep = sub.Attribute("monsterStep").Value;
				string[] steps = monStep.Split (':');
				if (steps.Length != ids.Length)
				{
					return false;
				}

				conf.monsters = new EnemyMonsterConf[ids.Length];
				for (byte i = 0 ; i < ids.Length ; i ++)
				{
					conf.monsters[i].id = UInt16.Parse(ids[i]);
					conf.monsters[i].level = byte.Parse(lvls[i]);
					// Invariant culture keeps the decimal point a dot whatever the device locale
					// is.
					conf.monsters[i].stepLimit = float.Parse(steps[i], CultureInfo.InvariantCulture);
				}

				conf.frozenMaxNum = UInt16.Parse(sub.Attribute("frozenMaxNum").Value);
				conf.frozenStrikeProbability = UInt16.Parse(sub.Attribute("frozenStrikeProbability").Value);
                conf.frozenSpreadTime = Convert.ToSingle(sub.Attribute("frozenSpreadTime").Value, CultureInfo.InvariantCulture);
                string direction = sub.Attribute("frozenSpreadDirection").Value;
				
				// Each non-zero direction value d adds 1 << d to a byte mask and 0 adds nothing;
				// e.g. "0,1,3" gives 2 + 8 = 10.
				string[] frozenDir = direction.Split(',');
				for ( byte k = 0 ; k < frozenDir.Length; k++)
				{
					byte dir = byte.Parse(frozenDir[k]);
					if( dir != 0)
						conf.frozenSpreadDirection += (byte)(1 << dir);
				}
                               
				string strRandom = sub.Attribute("chessRandom").Value;
				string[] randomArr = strRandom.Split(':');
				// The board random table must have exactly nine colon-separated entries, or the
				// whole load stops with false.
				if(randomArr.Length != 9)
						return false;
				
				conf.chessRandom = new ushort[randomArr.Length];
				for (byte j = 0 ; j < randomArr.Length; j ++)
				{
					conf.chessRandom[j] = ushort.Parse( randomArr[j] );	
				}

                string strUnlock = sub.Attribute("unlockID").Value;
                string[] unlockId1 = strUnlock.Split(':');
                conf.unlockId = new ushort[unlockId1.Length];
                for (byte j = 0; j < unlockId1.Length; j++)
                {
                    conf.unlockId[j] = ushort.Parse(unlockId1[j]);
                }

                // Ids 1–100 go to the normal table, 1001–1100 to the difficult one and 2001–2100
                // to the purgatory one; e.g. id 1005 lands in the difficult table and in
                // m_instances, while id 500 lands only in m_instances.
                if (conf.id > 0 && conf.id < 101)
                {
                    m_generalInstances.Add(conf.id, conf);
                }
                else if (conf.id > 1000 && conf.id < 1101)
                {
                    m_diffcultInstances.Add(conf.id, conf);
                }
                else if (conf.id > 2000 && conf.id < 2101)
                {
                    m_purgatoryInstances.Add(conf.id, conf);
                }

				// A repeated id throws ArgumentException, either from the range table Add above or
				// from this one.
				m_instances.Add(conf.id, conf);
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Returns false with a default conf_ for an unknown id, unlike the getters below, which throw.
	/// </summary>
	public bool getConfbyId(ushort instanceId_, out InstanceConf conf_ )
	{
		return m_instances.TryGetValue(instanceId_, out conf_);
		
		
	}

	/// <summary>
	/// These getters index m_instances directly and throw KeyNotFoundException for an id that Load
	/// did not read; this one returns only the Star1 threshold.
	/// </summary>
	public UInt32 GetStarById(UInt16 id_)
	{
		return m_instances[id_].star;
	}
    public float GetSpreadTimeById(UInt16 id_)
    {
        return m_instances[id_].frozenSpreadTime;
    }
    public byte GetSpreadDirectionById(UInt16 id_)
    {
        return m_instances[id_].frozenSpreadDirection;
    }
    public UInt16 GetFrozenStrikeProbabilityById(UInt16 id_)
    {
        return m_instances[id_].frozenStrikeProbability;
    }
    public UInt16 GetFrozenMaxNumById(UInt16 id_)
    {
        return m_instances[id_].frozenMaxNum;
    }
}
