/*
 * Reads announcement XML: each announce element becomes an AnnouncementConf appended to
 * AnnouncemetList, with its start and finish times turned into integers by dropping dashes. Load
 * stops and returns false at the first time that does not yield a non-zero integer.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Linq;
using System;

public class AnnouncementConfigManager
{
    static private AnnouncementConfigManager ms_acm = null;

    /// <summary>
    /// Load appends to this list and never clears it, so loading twice doubles the entries.
    /// </summary>
    public List<AnnouncementConf> AnnouncemetList = new List<AnnouncementConf>();

    private AnnouncementConfigManager()
    {
    }

    static public AnnouncementConfigManager Instance()
    {
        if (ms_acm == null)
        {
            ms_acm = new AnnouncementConfigManager();
        }
        return ms_acm;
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

        XElement rootNode = doc.Root;
        foreach (XElement subNode in rootNode.Elements())
        {
            AnnouncementConf confInfo = new AnnouncementConf();

            if (subNode.Name == "announce")
            {
                confInfo.ID = Convert.ToInt32(subNode.Attribute("announceid").Value);
                confInfo.Type = Convert.ToInt32(subNode.Attribute("announceType").Value);
                confInfo.PopupNum = Convert.ToInt32(subNode.Attribute("popupNum").Value);

                // 解析时间
                string time = Convert.ToString(subNode.Attribute("startTime").Value);
                int outResult;
                 // Dashes are removed and the rest is read as Int32, e.g. "12-34-56" gives 123456;
                 // a failed parse leaves 0, as does a literal zero, and both count as errors.
                 Int32.TryParse(time.Replace("-", string.Empty), out outResult);
                 if (outResult != 0)
                 {
                     confInfo.StartTime = outResult;
                 }
                 else
                 {
                     Debug.LogError("活动开始时间解析错误");
                     // Returning here keeps the announcements appended before this element.
                     return false;
                 }

                 time = Convert.ToString(subNode.Attribute("finishTime").Value);
                 // outResult is reused, but TryParse always overwrites it, so the start value
                 // cannot leak into the finish check.
                 Int32.TryParse(time.Replace("-", string.Empty), out outResult);
                 if (outResult != 0)
                 {
                     confInfo.FinishTime = outResult;
                 }
                 else
                 {
                     Debug.LogError("活动结束时间解析错误");
                     return false;
                 }

                 confInfo.Title = Convert.ToString(subNode.Attribute("title").Value);
                 confInfo.Desc = Convert.ToString(subNode.Attribute("announceDesc").Value);

                 AnnouncemetList.Add(confInfo);
            }
        
        }

        return true;
    }

}
