/*
 * Lays out one announcement entry as a title label with a body label stacked below it, and reports
 * the entry's total height to the caller.
 */
using UnityEngine;

public class AnnounceItem : MonoBehaviour {
    private UILabel m_desc1 = null;
    private UILabel m_desc2 = null;

	void Awake () 
    {
        Transform ts = this.transform;
        Transform tsTmp;
        tsTmp = ts.FindChild("lbl_des1");
        if (null != tsTmp)
        {
            m_desc1 = tsTmp.GetComponent<UILabel>();
        }
        tsTmp = ts.FindChild("lbl_des2");
        if (null != tsTmp)
        {
            m_desc2 = tsTmp.GetComponent<UILabel>();
        }
	}
	
    /// <summary>
    /// Label heights are read after the texts are set. For example, heights of 40 and 100 give h1 =
    /// 50, so the body sits at y = -50 and the method returns 50 + 100 + 30 = 180. Both labels must
    /// have been found in Awake.
    /// </summary>
    public float SetData(string title, string desc)
    {
        float h = 0;

        m_desc1.text = title;
        
        int h1 = m_desc1.height+10;
        m_desc2.transform.localPosition = new Vector3(0, -h1, 0);

        m_desc2.text = desc;

        h = h1 + m_desc2.height+30;

        return h;
    }
}
