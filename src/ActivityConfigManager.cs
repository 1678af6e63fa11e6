/*
 * Loads the activity XML, whose root holds three sections read in turn. commonActivity entries go
 * into activityDic by id, heroActivity sale entries into heroActivityList in file order, and
 * randomActivity dial entries into the single BszzlActivity field. Multi-value attributes are
 * colon-separated lists parsed into arrays of matching length. The Find methods then answer
 * membership, count-by-type and position queries against whatever the last Load left in those
 * three fields.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

public class ActivityConfigManager
{
    /// <summary>
    /// Common activities by id; cleared at the start of the commonActivity read.
    /// </summary>
    public Dictionary<uint, ActivityConf> activityDic = new Dictionary<uint, ActivityConf>();
    /// <summary>
    /// Sale activities in file order; FindInHeroActivityIndexById returns positions in this list.
    /// </summary>
    public List<HeroActivityConf> heroActivityList = new List<HeroActivityConf>();
    /// <summary>
    /// Holds one dial activity only; Load reassigns this field for each randomActivity child.
    /// </summary>
    public BSZZLActivityConf BszzlActivity = new BSZZLActivityConf();
    private ActivityConfigManager()
    {
    }
    

    static ActivityConfigManager s_instance = null;
    public static ActivityConfigManager Instance()
    {
        if (s_instance == null)
        {
            s_instance = new ActivityConfigManager();
        }
        return s_instance;
    }
    public bool Load(string xmlFile_, bool loadfile)
    {
        XDocument doc = null;
        // On iPhone the path is read through WWW in a busy wait, and non-empty text is then parsed
        // as XML content rather than opened as a path.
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
                Debug.Log("Task Config xml length:" + xmlFile_.Length);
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



        // 普通活动读表
        XElement rootNode = doc.Root.Element("commonActivity");
        activityDic.Clear();
        // Each of the three section elements must exist: Element returns null for a missing one,
        // and calling Elements on it throws NullReferenceException.
        foreach (XElement subNode in rootNode.Elements())
        {

            ActivityConf confInfo = new ActivityConf();

            if (subNode.Name == "activity")
            {
                confInfo.id = System.Convert.ToUInt32(subNode.Attribute("id").Value);
                string itemType = subNode.Attribute("itemType").Value;
                // A list such as "101:102" yields two entries; an empty attribute yields one empty
                // string, which UInt16.Parse rejects with FormatException.
                string[] pa = itemType.Split(':');
                confInfo.itemType = new ushort[pa.Length];

                // 有n件物品
                for (byte i = 0; i < pa.Length; i++)
                {
                    confInfo.itemType[i] = UInt16.Parse(pa[i]);
                }

                confInfo.type = System.Convert.ToByte(subNode.Attribute("type").Value);
                confInfo.title = subNode.Attribute("title").Value;
                confInfo.titleDesc = subNode.Attribute("titleDesc").Value;
                confInfo.startTime = subNode.Attribute("startTime").Value;
                confInfo.finishTime = subNode.Attribute("finishTime").Value;
                confInfo.finishType = System.Convert.ToByte(subNode.Attribute("finishType").Value);

                string conditions = subNode.Attribute("finishCondition").Value;
                // finishCondition, rewardType and rewardNum are split independently, so each array
                // length comes from the file and the lengths are not checked against one another.
                string[] cs = conditions.Split(':');
                confInfo.finishCondition = new Int32[cs.Length];

                // 有n个任务条件
                for (byte j = 0; j < cs.Length; j++)
                {
                    confInfo.finishCondition[j] = Int32.Parse(cs[j]);
                }


                string string2 = subNode.Attribute("rewardType").Value;
                string[] parray2 = string2.Split(':');
                confInfo.rewardType = new byte[parray2.Length];

                for (byte j = 0; j < parray2.Length; j++)
                {
                    // Byte.Parse accepts 0 to 255; "300" throws OverflowException.
                    confInfo.rewardType[j] = Byte.Parse(parray2[j]);
                }

                string string4 = subNode.Attribute("rewardNum").Value;
                string[] parray4 = string4.Split(':');
                confInfo.rewardValue = new Int32[parray4.Length];

                for (byte j = 0; j < parray4.Length; j++)
                {
                    confInfo.rewardValue[j] = Int32.Parse(parray4[j]);
                }

                confInfo.activityDesc = subNode.Attribute("activityDesc").Value;

                // A duplicate id in one file throws; activityDic is cleared before the loop, so
                // loading again replaces it.
                activityDic.Add(confInfo.id, confInfo);

               
            }
        }


        // 热卖活动读表
         XElement rootNode2 = doc.Root.Element("heroActivity");

         // Cleared first so a reload replaces the list; unlike activityDic, repeated ids are all
         // kept here.
         heroActivityList.Clear();
        foreach (XElement subNode in rootNode2.Elements())
        {
            HeroActivityConf confInfo = new HeroActivityConf();

            if (subNode.Name == "saleActivity")
            {
                confInfo.id = System.Convert.ToUInt32(subNode.Attribute("id").Value);
          
                confInfo.type = System.Convert.ToByte(subNode.Attribute("type").Value);
                confInfo.title = subNode.Attribute("title").Value;
                confInfo.titleDesc = subNode.Attribute("titleDesc").Value;
                confInfo.startTime = subNode.Attribute("startTime").Value;
                confInfo.finishTime = subNode.Attribute("finishTime").Value;
                
                  string string5 = subNode.Attribute("itemType").Value;

                    string[] pa = string5.Split(':');
                    confInfo.itemType = new ushort[pa.Length];

                    for (byte i = 0; i < pa.Length; i++)
                    {
                        confInfo.itemType[i] = UInt16.Parse(pa[i]);
                    }


                confInfo.finishType = System.Convert.ToByte(subNode.Attribute("finishType").Value);

                string conditions = subNode.Attribute("finishCondition").Value;
                string[] cs = conditions.Split(':');
                confInfo.finishCondition = new Int32[cs.Length];

                // 有n个任务条件
                for (byte j = 0; j < cs.Length; j++)
                {
                    confInfo.finishCondition[j] = Int32.Parse(cs[j]);
                }

                string stringArray = subNode.Attribute("rewardType").Value;
                string[] parray2 = stringArray.Split(':');
                confInfo.rewardType = new byte[parray2.Length];

                for (byte j = 0; j < parray2.Length; j++)
                {
                    confInfo.rewardType[j] = Byte.Parse(parray2[j]);
                }

                string stringArray2 = subNode.Attribute("rewardNum").Value;

                string[] parray = stringArray2.Split(':');
                confInfo.rewardValue = new Int32[parray.Length];

                for (byte j = 0; j < parray.Length; j++)
                {
                    confInfo.rewardValue[j] = Int32.Parse(parray[j]);
                }



                confInfo.activityDesc = subNode.Attribute("activityDesc").Value;

                // priceType and priceNum are two separate colon lists, e.g. "1:2" and "50:80", and
                // their lengths are not compared.
                string string3 = subNode.Attribute("priceType").Value;

                string[] pa3 = string3.Split(':');
                confInfo.priceType = new ushort[pa3.Length];

                for (byte i = 0; i < pa3.Length; i++)
                {
                    confInfo.priceType[i] = UInt16.Parse(pa3[i]);
                }


  
                string string4 = subNode.Attribute("priceNum").Value;

                    string[] parray4 = string4.Split(':');
                   confInfo.priceNum = new ushort[parray4.Length];

                    for (byte j = 0; j < parray4.Length; j++)
                    {
                        // UInt16.Parse limits each price to 0..65535.
                        confInfo.priceNum[j] = UInt16.Parse(parray4[j]);
                    }


                confInfo.activityDesc = subNode.Attribute("activityDesc").Value;
                heroActivityList.Add(confInfo);
            }
        }

            XElement zzlXml = doc.Root.Element("randomActivity");

          foreach (XElement subNode in zzlXml.Elements())
          {
              // A new conf is assigned before the name check and the field is never cleared, so
              // after the loop it holds the object made for the last child, filled only if that
              // child is a dialActivity.
              BszzlActivity = new BSZZLActivityConf();
           
              
              if (subNode.Name == "dialActivity")
              {
                  BszzlActivity.id = System.Convert.ToUInt32(subNode.Attribute("id").Value);

                  BszzlActivity.type = System.Convert.ToByte(subNode.Attribute("type").Value);
                  BszzlActivity.title = subNode.Attribute("title").Value;
                  BszzlActivity.titleDesc = subNode.Attribute("titleDesc").Value;
                  BszzlActivity.startTime = subNode.Attribute("startTime").Value;
                  BszzlActivity.finishTime = subNode.Attribute("finishTime").Value;
                  BszzlActivity.finishType = System.Convert.ToByte(subNode.Attribute("finishType").Value);


                  string string5 = subNode.Attribute("itemType").Value;

                  string[] pa5 = string5.Split(':');
                  BszzlActivity.itemType = new ushort[pa5.Length];

                  for (byte i = 0; i < pa5.Length; i++)
                  {
                      BszzlActivity.itemType[i] = UInt16.Parse(pa5[i]);
                  }



                  string conditions = subNode.Attribute("finishCondition").Value;
                  string[] cs = conditions.Split(':');
                  // Dial conditions are ushort, unlike the Int32 conditions of the other sections,
                  // so a value such as "-1" throws OverflowException here.
                  BszzlActivity.finishCondition = new ushort[cs.Length];

                  // 有n个任务条件
                  for (byte j = 0; j < cs.Length; j++)
                  {
                      BszzlActivity.finishCondition[j] = UInt16.Parse(cs[j]);
                  }

                  string string2 = subNode.Attribute("rewardType").Value;
                  string[] parray2 = string2.Split(':');
                  BszzlActivity.rewardType = new byte[parray2.Length];

                  for (byte j = 0; j < parray2.Length; j++)
                  {
                      BszzlActivity.rewardType[j] = Byte.Parse(parray2[j]);
                  }

                  string string4 = subNode.Attribute("rewardNum").Value;

                  string[] parray = string4.Split(':');
                  BszzlActivity.rewardNum = new uint[parray.Length];

                  for (byte j = 0; j < parray.Length; j++)
                  {
                      BszzlActivity.rewardNum[j] = UInt32.Parse(parray[j]);
                  }

                  string ProbabilityString = subNode.Attribute("rewardProbability").Value;
                  string[] c_parray = ProbabilityString.Split(':');
                  // The probabilities are stored as given, with no check on their total or against
                  // the reward list length.
                  BszzlActivity.rewardProbability = new uint[c_parray.Length];

                  for (byte j = 0; j < c_parray.Length; j++)
                  {
                      BszzlActivity.rewardProbability[j] = UInt32.Parse(c_parray[j]);
                  }

                  BszzlActivity.priceType = System.Convert.ToByte(subNode.Attribute("priceType").Value);
                  // priceType and priceNum are single values in this section, not lists.
                  BszzlActivity.priceNum = Int32.Parse(subNode.Attribute("priceNum").Value);
                  BszzlActivity.activityDesc = subNode.Attribute("activityDesc").Value;
              }
         

          }

        // Parse errors surface as exceptions, not as a false result.
        return true;
    }


    /// <summary>
    /// Scans every pair instead of calling ContainsKey; the result is the same, true when id is a
    /// key.
    /// </summary>
    public bool FindInCommonById(uint id)
    {
        foreach (KeyValuePair<uint, ActivityConf> pair in activityDic)
        {
            if (pair.Key == id)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Only the one stored dial activity can match.
    /// </summary>
    public bool FindInZZLActiviityById(uint id)
    {
        if (BszzlActivity.id == id)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Counts common activities whose byte type equals typeId, e.g. types 1, 2, 1 with typeId 1
    /// give 2.
    /// </summary>
    public int FindCountByType(uint typeId)
    {
        int count = 0;
        foreach (KeyValuePair<uint, ActivityConf> pair in activityDic)
        {
            if (pair.Value.type == typeId)
            {
                count++;
            }
        }

        return count;
    }

    public bool FindInHeroActivityById(uint id)
    {
        foreach (HeroActivityConf conf in heroActivityList)
        {
            if (conf.id == id)
            {
                return true;
            }
        }

        return false;
    }

    public int FindHeroActivityCountByType(uint typeId)
    {
        int count = 0;
        foreach (HeroActivityConf conf in heroActivityList)
        {
            if (conf.type == typeId)
            {
                count++;
            }
        }

        return count;
    }

    /// <summary>
    /// Returns the zero-based position of the first matching sale activity, or -1 when none
    /// matches; e.g. ids 5, 9, 9 and id 9 give 1.
    /// </summary>
    public int FindInHeroActivityIndexById(uint id)
    {
        int count = 0;
        foreach (HeroActivityConf conf in heroActivityList)
        {
            if (conf.id == id)
            {
                return count;
            }
            count++;
        }

        return -1;
    }
}
