/*
 * Shows one mail's text and its attachment icon and count inside the mail panel built by
 * FriendMainSurface. Init finds that panel, caches its label and sprite children and the icon's
 * starting atlas, and then fills it. Each refresh resets the panel to empty text and a default
 * icon. It then looks up the mail whose id is in FriendMainSurface.s_openMailID in the global mail
 * list. Update polls a static flag set by ParseMail and refreshes when an attachment has been
 * accepted.
 */
using UnityEngine;

public class MailContentSurface : MonoBehaviour {

    FriendMainSurface m_friendMainSurfaceCS;

    GameObject m_currentSurface;
    Transform m_contentLib;
    Transform m_itemNumLib;
    Transform m_itemIconSpr;
    UIAtlas m_defaultAtlas;

    /// <summary>
    /// Does nothing unless FriendMainSurface sits on this GameObject and its mail panel already
    /// exists.
    /// </summary>
    public void Init()
    {
        if (this.gameObject!=null)
        {
            m_friendMainSurfaceCS = this.gameObject.GetComponent<FriendMainSurface>();
        }

        if (m_friendMainSurfaceCS!=null)
        {
            m_currentSurface = m_friendMainSurfaceCS.GetMailContentSurface();
            if (m_currentSurface!=null)
            {
                m_contentLib = m_currentSurface.transform.FindChild("lbl_content");
                m_itemNumLib = m_currentSurface.transform.FindChild("lbl_itemNumber");
                m_itemIconSpr = m_currentSurface.transform.FindChild("spr_itemIcon");
                // Kept only once, so the atlas the icon started with stays the fallback that each
                // refresh restores.
                if (m_defaultAtlas == null && m_itemIconSpr != null)
                {
                    m_defaultAtlas = m_itemIconSpr.GetComponent<UISprite>().atlas;
                }

                RefMailContentSurface();
            }
        }
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // The flag is cleared before refreshing, so each acceptance causes one redraw.
        if (ParseMail.s_acceptAttachment)
        {
            ParseMail.s_acceptAttachment = false;
            RefMailContentSurface();
        }
	}

    void OnMailContentBackClick()
    {
        // Sign 6 destroys this panel and rebuilds the message list.
        m_friendMainSurfaceCS.RefFriendShowSurface(6);
    }

    public void RefMailContentSurface()
    {
        // Before Init has found a panel, a refresh does nothing.
        if (m_currentSurface==null)
        {
            return;
        }

        // The reset comes first, so a missing mail, an id of 0 or a mail without an attachment
        // leaves empty labels and the default icon.
        m_contentLib.GetComponent<UILabel>().text = string.Empty;
        m_itemNumLib.GetComponent<UILabel>().text = string.Empty;
        m_itemIconSpr.GetComponent<UISprite>().atlas = m_defaultAtlas;
        m_itemIconSpr.GetComponent<UISprite>().spriteName = "切图_183";
        if (FriendMainSurface.s_openMailID!=0)
        {
            // Linear scan that stops at the first matching id; if no mail matches, the panel stays
            // reset.
            for (int i = 0; i < GlobalRef.s_ri.m_MailList.Count; i++)
            {
                if (FriendMainSurface.s_openMailID ==GlobalRef.s_ri.m_MailList[i].mailId)
                {
                    m_contentLib.GetComponent<UILabel>().text 
                        = MailConfigManager.Instance().GetMailStrById(GlobalRef.s_ri.m_MailList[i].mailContentId);
                    // An attachment flag of 1 shows the icon and count; any other value leaves
                    // only the text.
                    if (GlobalRef.s_ri.m_MailList[i].isAttachment==1)
                    {
                        // Type 1 takes the icon from the hero config and type 2 from the skill
                        // config. Types 3 and 4 use a fixed sprite name, and other types keep the
                        // default icon.
                        if (GlobalRef.s_ri.m_MailList[i].accInfo.itemType==1)
                        {
                            HeroConf conf = new HeroConf();
                            if (HeroConfigManager.Instance().getHeroConfById(GlobalRef.s_ri.m_MailList[i].accInfo.itemId, out conf))
                            {
                                UIAtlas m_nowAtlas = null;
                                GlobalRef.s_gr.GetAtlas(conf.iconName, EItemType.HERO, out m_nowAtlas);
                                // If no atlas is found, the default atlas set during the reset
                                // stays, and only the sprite name changes.
                                if (m_nowAtlas != null)
                                {
                                    m_itemIconSpr.GetComponent<UISprite>().atlas = m_nowAtlas;
                                }
                                m_itemIconSpr.GetComponent<UISprite>().spriteName = conf.iconName.ToString();
                            }
                        }
                        else if (GlobalRef.s_ri.m_MailList[i].accInfo.itemType==2)
                        {
                            SkillConf conf = new SkillConf();
                            if (SkillConfigManager.Instance().getSkillConfById(GlobalRef.s_ri.m_MailList[i].accInfo.itemId, out conf))
                            {
                                UIAtlas m_nowAtlas = null;
                                GlobalRef.s_gr.GetAtlas(conf.iconName, EItemType.SKILL, out m_nowAtlas);
                                if (m_nowAtlas != null)
                                {
                                    m_itemIconSpr.GetComponent<UISprite>().atlas = m_nowAtlas;
                                }
                                m_itemIconSpr.GetComponent<UISprite>().spriteName = conf.iconName.ToString();
                            }
                        }
                        else if (GlobalRef.s_ri.m_MailList[i].accInfo.itemType==3)
                        {
                            m_itemIconSpr.GetComponent<UISprite>().spriteName = "UnKnow";
                        }
                        else if (GlobalRef.s_ri.m_MailList[i].accInfo.itemType==4)
                        {
                            m_itemIconSpr.GetComponent<UISprite>().spriteName = "UnKnow";
                        }
                        // The count is shown for every attachment, including types with no icon.
                        m_itemNumLib.GetComponent<UILabel>().text = GlobalRef.s_ri.m_MailList[i].accInfo.totalNum.ToString();
                    }
                    break;
                }
            }
        }
        
    }
}
