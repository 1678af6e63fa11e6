/*
 * Switches between the friend screens by destroying every sub-panel and building the requested one
 * from a Resources prefab under a shared parent. The controller components for each panel live on
 * this same GameObject. Each new panel's buttons send their messages to this GameObject, and each
 * controller's Init fetches its panel through the matching getter, so the field must be assigned
 * before Init runs. The main panel shows a badge with the count of pending messages, refreshed in
 * Awake, every 30th frame and on return to the main view. The open mail id is shared with
 * MailContentSurface through a static field.
 */
using UnityEngine;

public class FriendMainSurface : MonoBehaviour {

    /// <summary>
    /// Prefab references are filled only while their panel is being built and cleared again on
    /// teardown. This keeps the component from holding on to assets that
    /// Resources.UnloadUnusedAssets could otherwise free.
    /// </summary>
    GameObject m_entertainShareSurfacePref;
    GameObject m_myFriendSurfacePref;
    GameObject m_mailContentSurfacePref;
    GameObject m_messageListSurfacePref;
    GameObject m_searchFriendSurfacePref;
    GameObject m_searchResultSurfacePref;

    /// <summary>
    /// Must be set before Awake, because Awake looks up the message-list button under it.
    /// </summary>
    public GameObject m_friendMainSurface;
    GameObject m_entertainShareSurface;
    GameObject m_myFriendSurface;
    GameObject m_mailContentSurface;
    GameObject m_messageListSurface;
    GameObject m_searchFriendSurface;
    GameObject m_searchResultSurface;

    /// <summary>
    /// Every instantiated panel is parented here.
    /// </summary>
    public Transform m_allSurfaceFather;

    Transform m_messageListButton;

    /// <summary>
    /// Each controller drives one panel and is found on this GameObject, not on the panel. Any that
    /// are missing are skipped wherever they are used.
    /// </summary>
    MyFriendSurface m_myFriendSurfaceCS;
    SearchFriendSurface m_searchFriendSurfaceCS;
    EntertainShareSurface m_entertainShareSurfaceCS;
    Message m_messageListSurfaceCS;
    SearchResultSurface m_searchResultSurfaceCS;
    MailContentSurface m_mailContentSurfaceCS;

    /// <summary>
    /// Starts true and is cleared after the first request, so the apply-friend list is requested
    /// from the server once per lifetime of this component.
    /// </summary>
    bool m_needGainApplyFriendList = true;

    public static FriendInfo s_searchFriendInfo;

    /// <summary>
    /// Read by MailContentSurface to find which mail to show, where 0 means no mail is selected.
    /// </summary>
    public static ushort s_openMailID = 0;

	// Use this for initialization
	void Awake () {

        // Gathers references once; later code uses these fields without looking them up again.
        if (this.gameObject!=null)
        {
            m_messageListButton = m_friendMainSurface.transform.FindChild("btn_messageList");
            m_myFriendSurfaceCS = this.gameObject.GetComponent<MyFriendSurface>();
            m_searchFriendSurfaceCS = this.gameObject.GetComponent<SearchFriendSurface>();
            m_entertainShareSurfaceCS = this.gameObject.GetComponent<EntertainShareSurface>();
            m_messageListSurfaceCS = this.gameObject.GetComponent<Message>();
            m_searchResultSurfaceCS = this.gameObject.GetComponent<SearchResultSurface>();
            m_mailContentSurfaceCS = this.gameObject.GetComponent<MailContentSurface>();
        }
        // Fills the badge at once instead of waiting for the first 30th frame.
        RefNewMessage();
	}

	// Update is called once per frame
	void Update () {
        //   刷新消息数量
        if (Time.frameCount % 30 == 0)
        {
            // Runs on frames whose count divides by 30 (30, 60, 90, …), which keeps the badge
            // roughly current without checking every frame.
            RefNewMessage();
        }
	}

    /// <summary>
    /// Badge count is ordinary mails plus system mails plus friend applications, capped at 30, and
    /// the badge is hidden when the count is zero.
    /// </summary>
    void RefNewMessage()
    {
        // While the main panel is hidden its badge is not visible, so no work is done;
        // RefFriendShowSurface calls this again when it shows the main panel.
        if (!m_friendMainSurface.activeSelf)
        {
            return;
        }
        int sum = 0;
        sum += GlobalRef.s_ri.m_MailList.Count;
        sum += GlobalRef.s_ri.m_systemMailInfoList.Count;
        sum += GlobalRef.s_ri.m_applyFriendList.Count;
        if (sum>0)
        {
            // Example: 25 mails, 10 system mails and 3 applications give 38, which is shown as
            // "30".
            if (sum>30)
            {
                sum = 30;
            }
            m_messageListButton.FindChild("Label").GetComponent<UILabel>().text = sum.ToString();
            m_messageListButton.FindChild("Label").gameObject.SetActive(true);
            m_messageListButton.FindChild("spr_lblBg").gameObject.SetActive(true);
        }
        else
        {
            // With no messages, both the number and its background sprite are hidden, not just set
            // to zero.
            m_messageListButton.FindChild("Label").gameObject.SetActive(false);
            m_messageListButton.FindChild("spr_lblBg").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Each getter returns the field or null, so it is null unless RefFriendShowSurface has just
    /// built that panel. Controllers call it from their Init.
    /// </summary>
    public GameObject GetMyFriendSurface()
    {
        if (m_myFriendSurface!=null)
        {
            return m_myFriendSurface;
        }
        return null;
    }

    public GameObject GetSearchFriendSurface()
    {
        if (m_searchFriendSurface!=null)
        {
            return m_searchFriendSurface;
        }
        return null;
    }

    public GameObject GetSearchResultSurface()
    {
        if (m_searchResultSurface!=null)
        {
            return m_searchResultSurface;
        }
        return null;
    }

    public GameObject GetEntertainShareSurface()
    {
        if (m_entertainShareSurface!=null)
        {
            return m_entertainShareSurface;
        }
        return null;
    }

    public GameObject GetMessageListSurface()
    {
        if (m_messageListSurface!=null)
        {
            return m_messageListSurface;
        }
        return null;
    }

    public GameObject GetMailContentSurface()
    {
        if (m_mailContentSurface!=null)
        {
            return m_mailContentSurface;
        }
        return null;
    }

    /// <summary>
    /// Opens the friend list, which hides the main panel.
    /// </summary>
    void MyFriendButtonClick()
    {
        RefFriendShowSurface(2);
    }

    /// <summary>
    /// Opens the search panel on top of the main panel, which stays visible.
    /// </summary>
    void SearchButtonClick()
    {
       RefFriendShowSurface(3);
    }

    /// <summary>
    /// Opens the share panel on top of the main panel, which stays visible.
    /// </summary>
    void ShareButtonClick()
    {
        RefFriendShowSurface(5);
    }

    void MessageListButtonClick()
    {
        if (m_needGainApplyFriendList) 
        {
            // Sends the request only on the first click, before the message list is built.
            ByteBuffer bb = new ByteBuffer();
            bb.FormatCmd_ReqApplyFriend();
            GlobalRef.s_ml.Send(bb.ToBytes(), false);
            m_needGainApplyFriendList = false;
        }
        RefFriendShowSurface(6);
    }

    
    /**
      *  刷新好友相关界面的显示
      *  sign     要显示的界面的标识
      *  1  FriendMainSurface
      *  2  MyFriendSurface
      *  3  SearchFriendSurface
      *  4  SearchResultSurface
      *  5  EntertainShareSurface
      *  6  MessageListSurface
      */
    public void RefFriendShowSurface(int sign)
    {

        // Signs 1, 3 and 5 keep the main panel visible; every other sign, including 7 and unknown
        // values, hides it.
        if (m_friendMainSurface!=null&&
            sign!=3&&sign!=5&&sign!=1)
        {
            m_friendMainSurface.SetActive(false);
        }
        // Every sub-panel is torn down before any is built, so only one exists at a time. It is
        // deactivated first because Destroy takes effect at the end of the frame and the panel
        // should vanish now.
        if(m_entertainShareSurface != null)
	    {
            m_entertainShareSurface.SetActive(false);
            GameObject.Destroy(m_entertainShareSurface);
            m_entertainShareSurface = null;
            m_entertainShareSurfacePref = null;
	    }
        if (m_mailContentSurface != null)
        {
            m_mailContentSurface.SetActive(false);
            GameObject.Destroy(m_mailContentSurface);
            m_mailContentSurface = null;
            // Case 7 loads the mail prefab again before instantiating it.
            m_mailContentSurfacePref = null;
        }
        if (m_messageListSurface != null)
        {
            m_messageListSurface.SetActive(false);
            GameObject.Destroy(m_messageListSurface);
            m_messageListSurface = null;
            m_messageListSurfacePref = null;
        }
        if (m_myFriendSurface != null)
        {
            m_myFriendSurface.SetActive(false);
            GameObject.Destroy(m_myFriendSurface);
            m_myFriendSurface = null;
            m_myFriendSurfacePref = null;
        }
        if (m_searchFriendSurface != null)
        {
            m_searchFriendSurface.SetActive(false);
            GameObject.Destroy(m_searchFriendSurface);
            m_searchFriendSurface = null;
            m_searchFriendSurfacePref = null;
        }
        if (m_searchResultSurface != null)
        {
            m_searchResultSurface.SetActive(false);
            GameObject.Destroy(m_searchResultSurface);
            m_searchResultSurface = null;
            m_searchResultSurfacePref = null;
        }

        // Runs after all panels and prefab references are dropped, so their atlases and prefabs
        // can be released.
        GlobalRef.s_gr.ReleaseAtlas();
        Resources.UnloadUnusedAssets();

        // Teardown has already set every panel field to null, so each case goes through its branch
        // that builds a new panel.
        switch (sign)
        {
            // Only this sign goes back to the main view, and it refreshes the badge there because
            // the badge is not updated while the main panel is hidden.
            case 1:
                //FriendMainSurface
                if (m_friendMainSurface!=null)
                {
                    m_friendMainSurface.SetActive(true);
                    RefNewMessage();
                }
                break;
            case 2:
                if (m_myFriendSurface != null)
                {
                    m_myFriendSurface.SetActive(true);
                    if (m_myFriendSurfaceCS!=null)
                    {
                        m_myFriendSurfaceCS.Refresh();
                    }
                }
                else
                {
                    // Once parented, scale and position are reset, because assigning
                    // transform.parent keeps the world transform.
                    m_myFriendSurfacePref = Resources.Load("prefabs/Friend/MyFriendSurface") as GameObject;
                    m_myFriendSurface = Instantiate(m_myFriendSurfacePref, Vector3.zero, Quaternion.identity) as GameObject;
                    // Pointing the buttons at this GameObject sends their messages to the
                    // controllers on it.
                    m_myFriendSurface.transform.FindChild("btn_back").GetComponent<UIButtonMessage>().target = this.gameObject;
                    m_myFriendSurface.transform.FindChild("btn_home").GetComponent<UIButtonMessage>().target = this.gameObject;
                    m_myFriendSurface.transform.FindChild("btn_deleteFriend").GetComponent<UIButtonMessage>().target = this.gameObject;
                    m_myFriendSurface.transform.FindChild("btn_sure").GetComponent<UIButtonMessage>().target = this.gameObject;
                    m_myFriendSurface.transform.FindChild("btn_inviteFriend").GetComponent<UIButtonMessage>().target = this.gameObject;
                    m_myFriendSurface.transform.parent = m_allSurfaceFather;
                    m_myFriendSurface.transform.localScale = new Vector3(1, 1, 1);
                    m_myFriendSurface.transform.localPosition = Vector3.zero;
                    m_myFriendSurface.gameObject.SetActive(true);
                    if (m_myFriendSurfaceCS != null)
                    {
                        // Runs after the field is assigned, because Init looks the panel up
                        // through GetMyFriendSurface.
                        m_myFriendSurfaceCS.Init();
                    }
                }
                break;
            // The main panel stays on, and the search panel is placed at z -15 over it.
            case 3:
                if (m_friendMainSurface!=null)
                {
                    m_friendMainSurface.SetActive(true);
                }
                if (m_searchFriendSurface != null)
                {
                    m_searchFriendSurface.SetActive(true);
                }
                else
                {
                    m_searchFriendSurfacePref = Resources.Load("prefabs/Friend/SearchFriendSurface") as GameObject;
                    m_searchFriendSurface = Instantiate(m_searchFriendSurfacePref, Vector3.zero, Quaternion.identity) as GameObject;
                    m_searchFriendSurface.transform.FindChild("btn_back").GetComponent<UIButtonMessage>().target = this.gameObject;
                    m_searchFriendSurface.transform.FindChild("btn_search").GetComponent<UIButtonMessage>().target = this.gameObject;
                    m_searchFriendSurface.transform.parent = m_allSurfaceFather;
                    m_searchFriendSurface.transform.localScale = new Vector3(1, 1, 1);
                    m_searchFriendSurface.transform.localPosition = new Vector3(0,0,-15);
                    m_searchFriendSurface.gameObject.SetActive(true);
                    if (m_searchFriendSurfaceCS!=null)
                    {
                        m_searchFriendSurfaceCS.Init();
                    }
                }
                break;
            // Sign 4 has no handler in this class and hides the main panel. The search result
            // comes through the static s_searchFriendInfo.
            case 4:
                if (m_searchResultSurface != null)
                {
                    m_searchResultSurface.SetActive(true);
                }
                else
                {
                    m_searchResultSurfacePref = Resources.Load("prefabs/Friend/SearchResultSurface") as GameObject;
                    m_searchResultSurface = Instantiate(m_searchResultSurfacePref, Vector3.zero, Quaternion.identity) as GameObject;
                    m_searchResultSurface.transform.FindChild("btn_back").GetComponent<UIButtonMessage>().target = this.gameObject;
                    m_searchResultSurface.transform.FindChild("btn_home").GetComponent<UIButtonMessage>().target = this.gameObject;
                    m_searchResultSurface.transform.parent = m_allSurfaceFather;
                    m_searchResultSurface.transform.localScale = new Vector3(1, 1, 1);
                    m_searchResultSurface.transform.localPosition = Vector3.zero;
                    m_searchResultSurface.gameObject.SetActive(true);
                    if (m_searchResultSurfaceCS!=null)
                    {
                        m_searchResultSurfaceCS.Init();
                    }
                }
                break;
            // Like sign 3, but the share panel sits at z -20.
            case 5:
                if (m_friendMainSurface!=null)
                {
                    m_friendMainSurface.SetActive(true);
                }
                if (m_entertainShareSurface != null)
                {
                    m_entertainShareSurface.SetActive(true);
                }
                else
                {
                    m_entertainShareSurfacePref = Resources.Load("prefabs/Friend/EntertainShareSurface") as GameObject;
                    m_entertainShareSurface = Instantiate(m_entertainShareSurfacePref, Vector3.zero, Quaternion.identity) as GameObject;
                    m_entertainShareSurface.transform.FindChild("btn_close").GetComponent<UIButtonMessage>().target = this.gameObject;
                    m_entertainShareSurface.transform.FindChild("btn_share").GetComponent<UIButtonMessage>().target = this.gameObject;
                    m_entertainShareSurface.transform.FindChild("obj_entertainShare/btn_copy").GetComponent<UIButtonMessage>().target = this.gameObject;
                    m_entertainShareSurface.transform.parent = m_allSurfaceFather;
                    m_entertainShareSurface.transform.localScale = new Vector3(1, 1, 1);
                    m_entertainShareSurface.transform.localPosition = new Vector3(0,0,-20);
                    m_entertainShareSurface.gameObject.SetActive(true);
                    if (m_entertainShareSurfaceCS != null)
                    {
                        m_entertainShareSurfaceCS.Init();
                    }
                }
                break;
            // The existing-panel path calls RefMessageListItem, and a new panel gets a full Init.
            case 6:
                if (m_messageListSurface != null)
                {
                    m_messageListSurface.SetActive(true);
                    if (m_messageListSurfaceCS!=null)
                    {
                        m_messageListSurfaceCS.RefMessageListItem();
                    }
                }
                else
                {
                    m_messageListSurfacePref = Resources.Load("prefabs/Friend/MessageListSurface") as GameObject;
                    m_messageListSurface = Instantiate(m_messageListSurfacePref, Vector3.zero, Quaternion.identity) as GameObject;
                    m_messageListSurface.transform.FindChild("btn_back").GetComponent<UIButtonMessage>().target = this.gameObject;
                    m_messageListSurface.transform.FindChild("btn_home").GetComponent<UIButtonMessage>().target = this.gameObject;
                    m_messageListSurface.transform.parent = m_allSurfaceFather;
                    m_messageListSurface.transform.localScale = new Vector3(1, 1, 1);
                    m_messageListSurface.transform.localPosition = Vector3.zero;
                    m_messageListSurface.gameObject.SetActive(true);
                    if (m_messageListSurfaceCS != null)
                    {
                        m_messageListSurfaceCS.Init();
                    }
                }
                break;
            // Shows the mail whose id is in s_openMailID; the main panel is hidden for this sign.
            case 7:
                if (m_mailContentSurface!=null)
                {
                    m_mailContentSurface.SetActive(true);
                    if (m_mailContentSurfaceCS!=null)
                    {
                        m_mailContentSurfaceCS.RefMailContentSurface();
                    }

                }
                else
                {
                    // The prefab is nulled during teardown, so it is loaded again here.
                    m_mailContentSurfacePref = Resources.Load("prefabs/Friend/MailContentSurface") as GameObject;
                    m_mailContentSurface = Instantiate(m_mailContentSurfacePref, Vector3.zero, Quaternion.identity) as GameObject;
                    m_mailContentSurface.transform.FindChild("btn_back").GetComponent<UIButtonMessage>().target = this.gameObject;
                    m_mailContentSurface.transform.FindChild("btn_delete").GetComponent<UIButtonMessage>().target = this.gameObject;
                    m_mailContentSurface.transform.FindChild("btn_acceptAdjunct").GetComponent<UIButtonMessage>().target = this.gameObject;
                    m_mailContentSurface.transform.parent = m_allSurfaceFather;
                    m_mailContentSurface.transform.localScale = new Vector3(1, 1, 1);
                    m_mailContentSurface.transform.localPosition = Vector3.zero;
                    m_mailContentSurface.gameObject.SetActive(true);
                    if (m_mailContentSurfaceCS!=null)
                    {
                        m_mailContentSurfaceCS.Init();
                    }
                }
                break;
            // Unknown signs still destroy every sub-panel and, by the rule above, hide the main
            // panel, leaving nothing shown.
            default:
                break;
        }
    }

    /// <summary>
    /// Back and home do the same thing: show the loading overlay and load the "Main" scene.
    /// </summary>
    void OnFriendMainBackClick()
    {
        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
        GlobalRef.LoadSceneLevel("Main");
    }

    void OnFriendMainHomeClick()
    {
        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
        GlobalRef.LoadSceneLevel("Main");
    }

    /// <summary>
    /// Same teardown as RefFriendShowSurface, without deactivating first, because the component
    /// itself is being destroyed.
    /// </summary>
    void OnDestroy()
    {
        if (m_entertainShareSurface != null)
        {
            GameObject.Destroy(m_entertainShareSurface);
        }
        m_entertainShareSurfacePref = null;
        if (m_mailContentSurface!=null)
        {
            GameObject.Destroy(m_mailContentSurface);
        }
        m_mailContentSurfacePref = null;
        if (m_messageListSurface!=null)
        {
            GameObject.Destroy(m_messageListSurface);
        }
        m_messageListSurfacePref = null;
        if (m_myFriendSurface!=null)
        {
            GameObject.Destroy(m_myFriendSurface);
        }
        m_myFriendSurfacePref = null;
        if (m_searchFriendSurface!=null)
        {
            GameObject.Destroy(m_searchFriendSurface);
        }
        m_searchFriendSurfacePref = null;
        if (m_searchResultSurface != null)
        {
            GameObject.Destroy(m_searchResultSurface);
        }
        m_searchResultSurfacePref = null;

        GlobalRef.s_gr.ReleaseAtlas();
        Resources.UnloadUnusedAssets();
    }

}
