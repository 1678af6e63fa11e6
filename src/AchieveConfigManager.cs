/*
 * Reads the achievement XML table into lookups: each Achieve element becomes an AchieveConf keyed
 * by id in achieveDic, and its id is also filed under its branchType group. Groups are listed in
 * bigGroupIds in the order they first appear. bigGroupToGroupList maps each group to its
 * achievement ids, and Load sorts those ids ascending once all elements are read. The lookup
 * methods assume Load has run, while the name and description helpers only build language keys and
 * read no table.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

public class AchieveConfigManager
{
    //成就表，id为键，为了方便查询
    public Dictionary<ushort, AchieveConf> achieveDic = new Dictionary<ushort, AchieveConf>();

    //成就分组
    public List<ushort> bigGroupIds = new List<ushort>();

    public Dictionary<ushort, List<ushort>> bigGroupToGroupList = new Dictionary<ushort, List<ushort>>();

    public Dictionary<string, List<AchieveConf>> achieveGroup = new Dictionary<string, List<AchieveConf>>();

    //成就列表，用于绑定到list，展示
    public List<AchieveConf> achieveList = new List<AchieveConf>();

    private AchieveConfigManager()
    {

    }

    static AchieveConfigManager s_instance = null;
    public static AchieveConfigManager Instance()
    {
        if (s_instance == null)
        {
            s_instance = new AchieveConfigManager();
        }
        return s_instance;
    }

    public bool Load(string xmlFile_, bool loadfile)
    {
        XDocument doc = null;
        // On iPhone the path is fetched with WWW in a busy wait; non-empty text replaces the path
        // and forces Parse instead of Load.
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
                Debug.Log("achieve xml length:" + xmlFile_.Length);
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
        int m_tempGroupId = 0;
        List<ushort> m_tempGroupList = null;

        foreach (XElement subNode in rootNode.Elements())
        {
            AchieveConf confInfo = new AchieveConf();

            // Each listed attribute must exist, or Attribute returns null and reading Value
            // throws; a number beyond the target type throws OverflowException.
            if (subNode.Name == "Achieve")
            {
                confInfo.id = Convert.ToUInt16(subNode.Attribute("id").Value);
                confInfo.groupType = Convert.ToUInt16(subNode.Attribute("branchType").Value);
                confInfo.name = subNode.Attribute("name").Value;
                confInfo.type = Convert.ToByte(subNode.Attribute("prerequisiteType").Value);
                confInfo.completeCondition = Convert.ToUInt32(subNode.Attribute("prerequisiteValue").Value);
                confInfo.rewardType = Convert.ToByte(subNode.Attribute("rewardType").Value);
                confInfo.rewardNumber = Convert.ToUInt16(subNode.Attribute("rewardValue").Value);
                confInfo.describe = subNode.Attribute("achieveDesc").Value;
                confInfo.iconId = Convert.ToUInt16(subNode.Attribute("iconId").Value);

                // The first achievement of a group adds the group and starts its list; later
                // achievements of that group append to the same list.
                if (!bigGroupIds.Contains(confInfo.groupType))
                {
                    bigGroupIds.Add(confInfo.groupType);

                    if (m_tempGroupId != confInfo.groupType)
                    {
                        m_tempGroupId = confInfo.groupType;
                    }

                    m_tempGroupList = new List<ushort>();
                    m_tempGroupList.Add(confInfo.id);
                    bigGroupToGroupList.Add(confInfo.groupType, m_tempGroupList);
                }
                else
                {
                    bigGroupToGroupList[confInfo.groupType].Add(confInfo.id);
                }

                achieveDic.Add(confInfo.id, confInfo);//id为key
            }
        }

        //按大分组列表顺序，遍历对应小分组，在进行小分组内成就的排序
        for (int index = 0; index < bigGroupIds.Count; index++)
        {
            ushort bigGroupId = GetBigGroupIdByIndex(index);
            List<ushort> grouplist = GetGroupItemListByIndex(bigGroupId);

            // The ushort ids widen to int before subtracting, so x - y cannot overflow: 12 and 3
            // give 9, which sorts 3 before 12.
            grouplist.Sort(delegate(ushort x, ushort y)
            {
                return (x - y);
            });
        }

        return true;
    }


    /// <summary>
    /// 取得多语言名称列表中的成就名称
    /// </summary>
    /// <param name="name_"></param>
    public void GetAchieveName(ref string name_)
    {
        // For example, "7" becomes "achieve_name_7".
        name_ = "achieve_name_" + name_;
    }

    /// <summary>
    /// 取得多语言名称列表中的成就描述
    /// </summary>
    /// <param name="desc_"></param>
    public void GetAchieveDescribe(ref string desc_)
    {
        desc_ = "achieve_desc_" + desc_;
    }

    public ushort GetIconIdById(ushort id_)
    {
        // Returns 0 only while the table is empty; once loaded, an unknown id throws
        // KeyNotFoundException.
        if (achieveDic != null && achieveDic.Count > 0)
        {
            AchieveConf confInfo = achieveDic[id_];
            return confInfo.iconId;
        }
        return 0;
    }
    public string GetAchieveTitle(ushort id_)
    {
        // The key comes from the prerequisite type, e.g. type 3 gives "title_3"; an unknown id
        // throws.
        return "title_" + achieveDic[id_].type;
    }

    /// <summary>
    /// 通过获取成就id到相应结束条件
    /// </summary>
    /// <param name="id_"></param>
    /// <returns></returns>
    public uint GetCompleteConditionById(ushort id_)
    {
        if (achieveDic != null && achieveDic.Count > 0)
        {
            AchieveConf confInfo = achieveDic[id_];
            return confInfo.completeCondition;
        }
        return 0;
    }

    #region group list

    public ushort GetBigGroupIdByIndex(int index)
    {
        // Returns 0 for an empty list or a negative index; an index at or past Count throws
        // ArgumentOutOfRangeException.
        if (bigGroupIds != null && bigGroupIds.Count > 0 && index >= 0)
        {
            return bigGroupIds[index];
        }

        return 0;
    }

    /// <summary>
    /// The argument is a group id key as returned by GetBigGroupIdByIndex, not a position; the
    /// stored list itself is returned, so changing it changes the table.
    /// </summary>
    public List<ushort> GetGroupItemListByIndex(ushort index)
    {
        if (bigGroupToGroupList != null && bigGroupToGroupList.Count > 0 && index >= 0)
        {
            return bigGroupToGroupList[index];
        }

        return null;
    }
    #endregion

}
