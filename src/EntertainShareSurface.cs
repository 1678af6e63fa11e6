/*
 * Shows the share panel that FriendMainSurface builds for its share view. Init runs after that
 * panel exists: it looks the panel up through FriendMainSurface, localizes the name label by the
 * player's sex and fills the number label. The panel's buttons send their messages to this
 * GameObject, so OnCopyClick and OnEntertainShareBackClick run here. Copying puts the label text
 * on the clipboard and shows a notice for two seconds.
 */
using UnityEngine;
using System.Collections;

public class EntertainShareSurface : MonoBehaviour {

    FriendMainSurface m_friendMainSurfaceCS;
    GameObject m_currentSurface;
    Transform m_explain;
    Transform m_entertainNumber;
    GameObject m_lblName;

    GameObject msgObj;

    /// <summary>
    /// Does nothing unless FriendMainSurface sits on the same GameObject and already holds an
    /// instantiated share panel.
    /// </summary>
    public void Init()
    {
        if (this.gameObject!=null)
        {
            m_friendMainSurfaceCS = this.gameObject.GetComponent<FriendMainSurface>();
        }

        if (m_friendMainSurfaceCS!=null)
        {
            m_currentSurface = m_friendMainSurfaceCS.GetEntertainShareSurface();
            if (m_currentSurface!=null)
            {
                m_explain = m_currentSurface.transform.FindChild("lbl_explain");
                m_lblName = m_currentSurface.transform.FindChild("lbl_name").gameObject;
                UILocalize localize = m_lblName.GetComponent<UILocalize>();
                // A sex of 0 starts from key "10002" and any other value from "10001". GetHeroName
                // takes the key by ref, so the key it hands back is the one the label localizes.
                if (GlobalRef.s_ri.m_myBase.sex == 0)
                {
                    string strKey = "10002";
                    HeroConfigManager.Instance().GetHeroName(ref strKey);
                    if (localize != null)
                    {
                        localize.key = strKey;
                        localize.Localize();
                    }
                }
                else
                {
                    string strKey = "10001";
                    HeroConfigManager.Instance().GetHeroName(ref strKey);
                    if (localize != null)
                    {
                        localize.key = strKey;
                        localize.Localize();
                    }
                }
                m_entertainNumber = m_currentSurface.transform.FindChild("obj_entertainShare/lbl_entertainNumber");
                msgObj = m_currentSurface.transform.FindChild("spr_copySucceed").gameObject;
                msgObj.SetActive(false);
                RefEntertainNumber();
            }
        }
       
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void RefEntertainNumber()
    {
        if (m_entertainNumber != null)
        {
            // Reads the player's code again on every call, so the label shows whatever value the
            // global player data holds at that moment.
            m_entertainNumber.GetComponent<UILabel>().text = GlobalRef.s_ri.m_myBase.entertainCode;
        }
    }

    void OnEntertainShareBackClick()
    {
        // Sign 1 destroys this panel and shows the main friend panel again.
        m_friendMainSurfaceCS.RefFriendShowSurface(1);
    }

    void OnCopyClick()
    {
        // Copies the label text rather than the global value, so the clipboard gets exactly what
        // is on screen.
        NGUITools.clipboard = m_entertainNumber.GetComponent<UILabel>().text;
        StartCoroutine(HideMessage());
    }

    void OnShareClick()
    {
    }

    IEnumerator HideMessage()
    {
        // The notice stays up for two seconds and then hides again.
        msgObj.SetActive(true);

        yield return new WaitForSeconds(2);

        msgObj.SetActive(false);
    }
}
