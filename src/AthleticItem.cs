/*
 * Shows one arena opponent entry and keeps the selected opponent in the shared GlobalRef.s_ri
 * fields. SetDate fills the labels; if no opponent is chosen yet (id 0), the first entry filled
 * becomes the selection. Clicking an entry clears the marker on the sibling that holds the current
 * selection, copies this entry's data into the shared m_opp fields, and shows its own marker.
 * SetDate also records the player's own arena score when the entry is the player's.
 */
using UnityEngine;

public class AthleticItem : MonoBehaviour {
    private UILabel m_score = null;
    private UILabel m_name = null;
    private UILabel m_persend = null;
    private UISprite m_head = null;
    private GameObject m_choose = null;
    private AthleticInfo m_ai = null;
    
    void Awake()
    {
        Transform ts = transform;
        Transform tsTmp;
        tsTmp = ts.FindChild("lbl_score");
        m_score = null != tsTmp ? tsTmp.GetComponent<UILabel>() : null;
        tsTmp = ts.FindChild("lbl_name");
        m_name = null != tsTmp ? tsTmp.GetComponent<UILabel>() : null;
        tsTmp = ts.FindChild("lbl_persendnum");
        m_persend = null != tsTmp ? tsTmp.GetComponent<UILabel>() : null;
        tsTmp = ts.FindChild("spr_head");
        m_head = null != tsTmp ? tsTmp.GetComponent<UISprite>() : null;
        // Unlike the other lookups, this one has no null check, so the prefab must contain
        // spr_choose.
        m_choose = ts.FindChild("spr_choose").gameObject;
        m_choose.SetActive(false);
        UIEventListener.Get(gameObject).onClick = (GameObject go) =>
            {
                // Clicking the entry that is already selected changes nothing.
                if (GlobalRef.s_ri.m_oppcharID == m_ai.charID)
                {
                    return;
                } 
                // All transforms under the parent are searched, which includes the parent itself.
                // Only the entry whose charID matches the old selection loses its marker.
                foreach(Transform child in ts.parent.GetComponentsInChildren<Transform>())
                {
                    AthleticItem ai = child.GetComponent<AthleticItem>();
                    if (null != ai && ai.m_ai.charID == GlobalRef.s_ri.m_oppcharID)
                    {
                        ai.m_choose.SetActive(false);
                    }
                }
                GlobalRef.s_ri.m_oppcharID = m_ai.charID;
                GlobalRef.s_ri.m_oppArenaScore = m_ai.score;
                GlobalRef.s_ri.m_oppHeroID = m_ai.headIcon;
                GlobalRef.s_ri.m_oppCharName = m_ai.name;
                GlobalRef.s_ri.m_oppMaxNum = (int)m_ai.maxInstanceNum;

                m_choose.SetActive(true);
            };
    }

    /// <summary>
    /// The flag picks the colour tag of the percentage text: 0 gives green, 1 gives red, and any
    /// other value gives a pale yellow.
    /// </summary>
    public void SetDate(AthleticInfo info,int flag)
    {
        m_ai = info;
        m_score.text = info.score.ToString();
        m_name.text = info.name;
        m_head.spriteName = info.headIcon.ToString();
        if (flag == 0)
        {
            m_persend.text = "[00FF00]" + info.persend.ToString() + "%";
        }
        else if (flag == 1)
        {
            m_persend.text = "[FF0000]" + info.persend.ToString() + "%";
        }
        else
        {
            m_persend.text = "[FFF9B5]" + info.persend.ToString() + "%";
        }
        
        // An id of 0 means nothing is selected yet, so the first entry passed here becomes the
        // default opponent.
        if (GlobalRef.s_ri.m_oppcharID == 0)
        {
            m_choose.SetActive(true);
            GlobalRef.s_ri.m_oppcharID = info.charID;
            GlobalRef.s_ri.m_oppArenaScore = info.score;
            GlobalRef.s_ri.m_oppHeroID = info.headIcon;
            GlobalRef.s_ri.m_oppCharName = info.name;
            GlobalRef.s_ri.m_oppMaxNum = (int)info.maxInstanceNum;
        }        
        // When the entry is the player's own character, its score is also stored as the player's
        // arena score.
        if (GlobalRef.s_ri.m_myBase.charid == info.charID)
        {
            GlobalRef.s_ri.m_ArenaScore = info.score;
        }
    }
}
