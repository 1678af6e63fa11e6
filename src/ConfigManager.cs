/*
 * Loads a flat key-value XML table. Each child of the root becomes an entry in m_props, keyed by
 * the element name, with the element's text as the value, and GetValue reads the entries back.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

public class ConfigManager
{
    public Dictionary<string, string> m_props = new Dictionary<string, string>();

    private ConfigManager()
    {
    }

    static ConfigManager s_instance = null;
    public static ConfigManager Instance()
    {
        if (s_instance == null)
        {
            s_instance = new ConfigManager();
        }
        return s_instance;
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
                Debug.Log("Config xml length:" + xmlFile_.Length);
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
        // subNode.Value joins all text inside the element, so any nested children contribute their
        // text to the value.
        foreach (XElement subNode in rootNode.Elements())
        {
            // A duplicate element name throws on Add; Login.Update loads the tables once.
            m_props.Add(subNode.Name.ToString(), subNode.Value);
        }
        return true;
    }

    public string GetValue(string key_)
    {
        if (m_props.ContainsKey(key_))
        {
            return m_props[key_];
        }
        // A missing key returns an empty string, which callers cannot tell apart from a key stored
        // with empty text.
        return string.Empty;
    }
}
