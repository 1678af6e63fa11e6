/*
 * Reads task definitions from the TaskList section of one XML file into taskDic keyed by task id,
 * and daily login rewards from the LoginRewardList section into dailyRewardList in file order.
 * Several task attributes are colon-separated lists turned into arrays, each parsed on its own.
 * GetTaskName and GetTaskDescribe only build text keys by prefix. Load must run before either
 * collection holds data.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

public class TaskConfigManage
{
    public Dictionary<UInt32, TaskConf> taskDic = new Dictionary<UInt32, TaskConf>();
    /// <summary>
    /// Position in this list follows element order in LoginRewardList, not the reward id.
    /// </summary>
    public List<DailyRewardConf> dailyRewardList = new List<DailyRewardConf>();
    private TaskConfigManage() { }

    private static TaskConfigManage s_instance = null;

    public static TaskConfigManage Instance()
    {
        if (s_instance == null) s_instance = new TaskConfigManage();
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
                Debug.Log("Task Config xml length:" + xmlFile_.Length);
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

        // Element returns null if TaskList is missing, and the loop then throws
        // NullReferenceException; LoginRewardList below behaves the same.
        XElement node1 = xdoc.Root.Element("TaskList");

        foreach (XElement sub in node1.Elements())
        {
            TaskConf conf = new TaskConf();
            if (sub.Name == "Task")
            {
                conf.id = Convert.ToUInt32(sub.Attribute("id").Value);//任务标识

                string icon = sub.Attribute("iconId").Value;
                string[] iconArr = icon.Split(':');
                // Split yields one piece for a value without colons, e.g. "42" gives {42}, and
                // "3:8" gives {3, 8}.
                if (iconArr.Length > 0)
                {
                    conf.iconId = new UInt16[iconArr.Length];
                    for (byte i = 0; i < iconArr.Length; i++)
                    {
                        conf.iconId[i] = UInt16.Parse(iconArr[i]);
                    }
                }
                else
                {
                    conf.iconId = new UInt16[1];
                    conf.iconId[0] =Convert.ToUInt16(icon);//怪物ID
                }

                conf.name = sub.Attribute("name").Value;//名字

                conf.taskType = Convert.ToByte(sub.Attribute("taskType").Value);//任务类型

                conf.startType = Convert.ToByte(sub.Attribute("startType").Value);

                conf.finishType = Convert.ToByte(sub.Attribute("finishType").Value);
                
                conf.finishCondition = Convert.ToUInt16(sub.Attribute("finishCondition").Value);

                conf.startValue =Convert.ToUInt16( sub.Attribute("startCondition").Value );//触发条件

                string rewardT = sub.Attribute("rewardType").Value;
                // rewardType and rewardValue come from separate lists, e.g. "1:2" and "100:5", and
                // each array takes the length of its own list.
                string[] rewardtypeArr = rewardT.Split(':');
                conf.rewardType = new byte[rewardtypeArr.Length];
                for (byte i = 0; i < rewardtypeArr.Length; i++)
                {
                    conf.rewardType[i] = byte.Parse(rewardtypeArr[i]);
                }
                
                string rewardV = sub.Attribute("rewardValue").Value;
                string[] rewardvalueArr = rewardV.Split(':');
                conf.rewardValue = new ushort[rewardvalueArr.Length];
                for (byte i = 0; i < rewardvalueArr.Length; i++)
                {
                    conf.rewardValue[i] = ushort.Parse(rewardvalueArr[i]);
                }
                
                // The aim attribute is stored as maxDoneNum.
                conf.maxDoneNum =Convert.ToUInt16( sub.Attribute("aim").Value );

                //需求物品个数
                string inum = sub.Attribute("itemNum").Value;
                string[] itemNumArr = inum.Split(':');
                conf.itemNum = new ushort[itemNumArr.Length];
                for (byte i = 0; i < itemNumArr.Length; i++)
                {
                    conf.itemNum[i] = UInt16.Parse(itemNumArr[i]);
                }

                // A repeated task id throws ArgumentException, and because taskDic is not cleared,
                // so does a second Load of the same file.
                taskDic.Add(conf.id, conf);
            }
        }
        //读取每日签到奖励
        XElement node2 = xdoc.Root.Element("LoginRewardList");
        // Cleared so that a repeated Load replaces the daily rewards rather than appending to
        // them, unlike taskDic.
        dailyRewardList.Clear();
        foreach (XElement sub in node2.Elements())
        {
            DailyRewardConf conf = new DailyRewardConf();
            if (sub.Name == "LoginReward")
            {
                conf.id = Convert.ToUInt16(sub.Attribute("id").Value);//属性ID

                conf.rewardType = Convert.ToByte(sub.Attribute("RewardType").Value);//普通，5级5卡，合成，钻石，赏金,体力

                conf.rewardNum = Convert.ToUInt16(sub.Attribute("RewardNum").Value);
                dailyRewardList.Add(conf);
            }
        }

        return true;
    }

    /// <summary>
    /// Rewrites the ref argument with a prefix, e.g. "3" becomes "task_name_3"; GetTaskDescribe
    /// does the same with "task_desc_".
    /// </summary>
    public void GetTaskName(ref string name_)
    {
        name_ = "task_name_" + name_;
    }
    /// <summary>
    /// 获取任务描述
    /// </summary>
    public void GetTaskDescribe(ref string desc_)
    {
        desc_ = "task_desc_" + desc_;
    }
}
