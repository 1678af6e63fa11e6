/*
 * Loads mail templates from XML into a table keyed by mail id, so code that sends mail
 * automatically can look up text and settings once Load has run. On Android the argument is read
 * through WWW first and, when text comes back, parsed as XML text.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

public class MailConfigManager
{
    /// <summary>
    /// 程序中自动发放的邮件配置列表
    /// </summary>
    private Dictionary<UInt16, MailConf> m_localMailConf = new Dictionary<UInt16, MailConf>();

    private MailConfigManager() { }
    private static MailConfigManager s_instance = null;
    public static MailConfigManager Instance()
    {
        if (s_instance == null) s_instance = new MailConfigManager();
        return s_instance;
    }

    /// <summary>
    /// 获取邮件配置
    /// </summary>
    public bool GetMailConfById(UInt16 mailId_, out MailConf data)
    {
        return m_localMailConf.TryGetValue(mailId_, out data);
    }

    /// <summary>
    /// Scans every stored entry comparing mailId; since entries are keyed by mailId this gives the
    /// same result as a lookup, and an unknown id returns an empty string.
    /// </summary>
    public string GetMailStrById(UInt16 mailId_)
    {
        foreach( var dic in m_localMailConf.Values )
        {
            if (dic.mailId == mailId_)
            {
                return dic.strContent;
            }
        }

        return string.Empty;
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
                Debug.Log("Mail Config xml length:" + xmlFile_.Length);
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
        // Only elements named Mail are stored, and a missing attribute on one makes .Value throw.
        foreach (XElement sub in root.Elements())
        {
            MailConf conf = new MailConf();
            if (sub.Name == "Mail")
            {
                conf.mailId = Convert.ToUInt16(sub.Attribute("id").Value);

                conf.strContent = sub.Attribute("MailText").Value;

                conf.mailType = Convert.ToByte(sub.Attribute("MailType").Value);

                conf.Type = Convert.ToByte(sub.Attribute("Type").Value);

                conf.mailNumber = Convert.ToUInt32(sub.Attribute("MailNumber").Value);


                // A repeated id keeps the first Mail element and silently drops later ones, so a
                // second Load only adds ids it has not seen.
                bool bNode = m_localMailConf.ContainsKey(conf.mailId);
                if (!bNode)
                {
                    m_localMailConf.Add(conf.mailId, conf);
                }
            }
        }

        return true;
    }
}
