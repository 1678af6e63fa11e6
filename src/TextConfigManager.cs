/*
 * Loads first-name and second-name strings from an XML config into two dictionaries keyed by
 * position, through a lazily created singleton.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml.Linq;

public class TextConfigManager {
    public Dictionary<int,string> m_localFirstNameInfo = new  Dictionary<int,string>();
    public Dictionary<int,string> m_localSecNameInfo = new Dictionary<int, string>();

    private TextConfigManager()
    {
    }

    static TextConfigManager s_instance = null;
    public static TextConfigManager Instance()
    {
        if (s_instance == null)
            s_instance = new TextConfigManager();
        return s_instance;
    }

    /// <summary>
    /// On Android the argument is fetched with WWW, waiting in a spin loop until it finishes, and
    /// any non-empty text is parsed as XML. Otherwise loadfile chooses XDocument.Load on a path or
    /// Parse on XML text.
    /// </summary>
    public bool Load(string xmlFile_,bool loadfile)
    {
        XDocument xdoc = null;

        //移动端
        if(Application.platform == RuntimePlatform.Android)
        {

            WWW w = new WWW(xmlFile_);
            while (!w.isDone) ;
            if (w.text.Length > 0 )
            {
                xmlFile_ = w.text;
                loadfile = false;
                Debug.Log("Text Config xml length:" + xmlFile_.Length);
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

        // i1 and i2 count separately. Txt elements holding firstName A, then secName B, then both
        // C and D give {0:A,1:C} and {0:B,1:D}. Both counters restart at 0 and advance only on an
        // insert, so a second Load finds key 0 already present and adds nothing.
        int i1 = 0;
        int i2 = 0;
        XElement Content = xdoc.Root;
        foreach (XElement element in Content.Elements())
        {
            if (element.Name == "Txt")
            {
                if (element.Attribute("firstName") != null)
                {
                    if (!m_localFirstNameInfo.ContainsKey(i1))
                    {
                        m_localFirstNameInfo.Add(i1, element.Attribute("firstName").Value);
                        i1++;
                    }
                } 
                if (element.Attribute("secName") != null)
                {
                    if (!m_localSecNameInfo.ContainsKey(i2))
                    {
                        m_localSecNameInfo.Add(i2, element.Attribute("secName").Value);
                        i2++;
                    }
                }
            }
        }
        return true;
    }
}
