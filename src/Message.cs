/*
 * Builds a paged message screen with two tabs: friend messages (friend applications followed by
 * friend mails) and system mails. RefMessageListItem destroys the rows it spawned last time and
 * creates up to one page of ten rows from the shared lists in GlobalRef.s_ri. It adds "previous"
 * and "next" buttons where needed, then positions every row itself using the grid's cell size.
 * Button handlers find the role or mail id in the parent object's name and send a request through
 * GlobalRef.s_ml. Update polls static flags set by ParseFriend and ParseMail, and redraws the
 * badges and the list when a reply has changed the data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Message : MonoBehaviour
{
    /// <summary>
    /// Unused in this class; the live surface reference is m_currentSurface.
    /// </summary>
    private GameObject m_messageListSurfacePref;      //主界面
    private GameObject m_currentSurface;      //当前消息面板

    /// <summary>
    /// Confirmation panel that OnMailDeleteClick opens for friend mails with an attachment;
    /// OnClick_Delete and OnClick_Cancel close it.
    /// </summary>
    public GameObject m_cMsgDeleteSure;  //MSG 删除确认面板
    public GameObject m_friendInviteItemPref;
    /// <summary>
    /// Reward popup filled in by ShowMailReceiveSurface; Update reveals it only while
    /// m_bShowReceiveAmi is true.
    /// </summary>
    public GameObject m_mailReceiveAmi;         //领取邮件附件物品界面
    /// <summary>
    /// Set by OnAcceptOneMail before the server confirms an attachment claim, and cleared by Update
    /// after the popup has been shown once.
    /// </summary>
    public bool m_bShowReceiveAmi = false;
    
    private Transform m_friendInviteItemFather;  //好友邀请界面
    private UIGrid m_gridFriendInviteInfo;

    /// <summary>
    /// Limit of friend-application rows kept per page; the page loop never reaches it, because it
    /// stops after m_maxListNum rows.
    /// </summary>
    private int m_maxFriendInviteNum = 15;//好友列表最多显示数

    /// <summary>
    /// Every object spawned into the grid: application rows, mail rows and paging buttons. Its
    /// order is the display order used by the manual layout at the end of RefMessageListItem.
    /// </summary>
    public List<GameObject> m_allMessage = new List<GameObject>();
	public GameObject m_mailItemPref;
    /// <summary>
    /// Index distance at which the mail loop removes an earlier row. Pages hold m_maxListNum items,
    /// so the loop never gets that far.
    /// </summary>
    private int m_maxMailNum = 15;//邮件列表显示数
    /// <summary>
    /// Page size. Every page shows at most this many application and mail rows combined, not
    /// counting the paging buttons.
    /// </summary>
    private int m_maxListNum = 10;//剩余显示数

    private UIPanel m_panel;
    /// <summary>
    /// Offset of the first item on the current page in the combined list, always a multiple of
    /// m_maxListNum (0, 10, 20, ...).
    /// </summary>
    private int m_currentMaxIndex;//当前最大下标
    /// <summary>
    /// Clip height and local y of the scroll panel as authored, saved by Init so each refresh can
    /// restore them or shift them by one cell.
    /// </summary>
    private float m_panelHeight = 0f;
    private float m_panelPosy = 0f;
    private GameObject m_loadMorePref;
    /// <summary>
    /// 604800, 86400 and 2592000 seconds. Used to turn elapsed-second values into day, week or
    /// month labels.
    /// </summary>
    private uint m_oneWeekSecondNum = 7 * 24 * 3600;
    private uint m_oneDaySecondNum = 24 * 3600;
    private uint m_oneMonthSecondNum = 30 * 24 * 3600;

    void Start()
    {
        // Frees assets left over from the previous scene before the list builds its rows.
        Resources.UnloadUnusedAssets();
        Init();
    }

    public void Init()
    {
        // Throws if MainPanel or MessageListSurface is absent, because .gameObject is read before
        // the null check below.
        GameObject d_mainObj = GameObject.Find("MainPanel");

        m_currentSurface = d_mainObj.transform.Find("MessageListSurface").gameObject;

        if (m_currentSurface != null)
        {
            // Success notice for an accepted friend request; HideMessage shows it for two seconds.
            msgObj = m_currentSurface.transform.Find("obj_addFriendSucceed/spr_addFriendSucceed").gameObject;
            msgObj.SetActive(false);

            m_panel = m_currentSurface.transform.Find("obj_messageList/obj_gridePanel").GetComponent<UIPanel>();
            // Baseline values that RefMessageListItem restores on the first page and offsets by
            // one cell height when a "previous" button is prepended.
            m_panelPosy = m_currentSurface.transform.Find("obj_messageList/obj_gridePanel").localPosition.y;
            m_panelHeight = m_panel.clipRange.y;
            m_friendInviteItemFather = m_currentSurface.transform.Find("obj_messageList/obj_gridePanel/obj_grid");
            if (m_friendInviteItemFather != null)
            {
                m_gridFriendInviteInfo = m_friendInviteItemFather.GetComponent<UIGrid>();
            }
            OnShowMailNum();
            // The screen opens on the friend tab. Page offset m_currentMaxIndex keeps whatever
            // value it already had.
            m_showFriendMailClick = true;
            m_bShowReceiveAmi = false;
            RefMessageListItem();
        }

        
        // Runs after the null-guarded block, so a missing surface fails here rather than being
        // skipped.
        m_currentSurface.SetActive(true);
        m_cMsgDeleteSure.SetActive(false);
    }

    void Update()
    {
        // Flags are cleared before refreshing, so each network update redraws the list once even
        // if several frames pass.
        if (ParseFriend.s_messageListUpdate)
        {
            ParseFriend.s_messageListUpdate = false;
            OnShowMailNum();
            RefMessageListItem();
        }

        if (ParseMail.s_acceptAttachment)
        {
            ParseMail.s_acceptAttachment = false;
            // The popup opens only for a claim started from OnAcceptOneMail's stamina branch,
            // which set m_bShowReceiveAmi.
            if(m_mailReceiveAmi != null && m_bShowReceiveAmi)
            { 
                m_mailReceiveAmi.SetActive(true);
                m_bShowReceiveAmi = false;
            }
            OnShowMailNum();
            RefMessageListItem();

        }
    }

    void OnMessageListBackClick()
    {
        // Back and home both show the waiting overlay and reload the Main scene.
        GlobalRef.SetActive(ELoadingType.LOADING_WAIT,true);
        GlobalRef.LoadSceneLevel("Main");
    }


    void OnMessageListHomeClick()
    {
        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
        GlobalRef.LoadSceneLevel("Main");
    }

    void OnElideClick(GameObject obj_)
    {
        // Application rows are named with the applicant's role id, so the button's parent name
        // identifies who to answer. The second argument selects the operation: 2 here, 1 for
        // accept, 0 for repulse.
        ulong roleId = ulong.Parse(obj_.transform.parent.name);
        ByteBuffer buffer=new ByteBuffer();
        buffer.FormatCmd_ReqOpApplyFriend(roleId, (byte)2);
        GlobalRef.s_ml.Send(buffer.ToBytes(), true);
    }
    void OnAcceptClick(GameObject obj_)
    {
        ulong roleId = ulong.Parse(obj_.transform.parent.name);
        ByteBuffer buffer = new ByteBuffer();
        buffer.FormatCmd_ReqOpApplyFriend(roleId, (byte)1);
        GlobalRef.s_ml.Send(buffer.ToBytes(), true);
        // Only accepting shows the success notice; the row itself disappears when the server reply
        // triggers a refresh.
        StartCoroutine(HideMessage());
    }
    void OnRepulseClick(GameObject obj_)
    {
        ulong roleId = ulong.Parse(obj_.transform.parent.name);
        ByteBuffer buffer = new ByteBuffer();
        buffer.FormatCmd_ReqOpApplyFriend(roleId, (byte)0);
        GlobalRef.s_ml.Send(buffer.ToBytes(), true);
    }
    void OnMailDeleteClick(GameObject obj_)
    {
        // Mail rows are named with the mail id; an id of 0 is ignored.
        ushort mailId = ushort.Parse(obj_.transform.parent.name);
        if (mailId != 0)
        {
            // Only friend mails are searched. A mail found there with an attachment is not deleted
            // at once: its id is stored and the confirmation panel takes over.
            for (int index = 0; index < GlobalRef.s_ri.m_MailList.Count; ++index)
            {
                if (mailId == GlobalRef.s_ri.m_MailList[index].mailId)
                {
                    if (GlobalRef.s_ri.m_MailList[index].isAttachment == 1)
                    {
                        m_iMailIdDeleteSure = mailId;
                        m_cMsgDeleteSure.SetActive(true);
                        return;
                    }
                }        
            }
            // Reached when no matching friend mail carries an attachment, including system mails,
            // which are deleted without confirmation.
            ByteBuffer buffer = new ByteBuffer();
            buffer.FormatCmd_DeleteOneMail(mailId);
            GlobalRef.s_ml.Send(buffer.ToBytes(), true);
        }

    }

	void OnAgreeOneMail(GameObject obj_)
	{
		// The open-mail id is published for FriendMainSurface before any request is sent.
		FriendMainSurface.s_openMailID = 0;
		ushort mailId = ushort.Parse(obj_.transform.parent.name);
		FriendMainSurface.s_openMailID = mailId;
		if (FriendMainSurface.s_openMailID != 0)
		{
			ByteBuffer buffer = new ByteBuffer();
			buffer.FormatCmd_ReadOneMail(mailId);
			// A read request is always sent. An accept request follows for a FRIEND_ADD friend
			// mail or for a system mail with an attachment.
			GlobalRef.s_ml.Send(buffer.ToBytes(), false);
			for (int i = 0; i< GlobalRef.s_ri.m_MailList.Count; ++ i)
			{
				if (GlobalRef.s_ri.m_MailList[i].mailId == mailId) 
				{
					if(GlobalRef.s_ri.m_MailList[i].mailType == (ushort)EMailType.FRIEND_ADD)
					{
						ByteBuffer buffer2 = new ByteBuffer();
						buffer2.FormatCmd_AcceptOneMail(mailId);
						GlobalRef.s_ml.Send(buffer2.ToBytes(), false);
					}
					break;
				}
			}

			// Searched independently of the friend-mail loop above, so an id present in both lists
			// would send two accept requests.
			for (int x = 0; x < GlobalRef.s_ri.m_systemMailInfoList.Count; ++ x)
			{
				if (GlobalRef.s_ri.m_systemMailInfoList[x].mailId == mailId) 
				{
					if(GlobalRef.s_ri.m_systemMailInfoList[x].isAttachment == 1)
					{
						ByteBuffer buffer3 = new ByteBuffer();
						buffer3.FormatCmd_AcceptOneMail(mailId);
						GlobalRef.s_ml.Send(buffer3.ToBytes(), false);
						break;
					}
				}
			}


		}


	}

	/// <summary>
	/// Same request sequence as OnAgreeOneMail, except that stamina gifts and system attachments
	/// also fill in the reward popup before the accept request is sent.
	/// </summary>
	void OnAcceptOneMail(GameObject obj_)
	{
		FriendMainSurface.s_openMailID = 0;
		ushort mailId = ushort.Parse(obj_.transform.parent.name);
		FriendMainSurface.s_openMailID = mailId;
		if (FriendMainSurface.s_openMailID != 0)
		{
			ByteBuffer buffer = new ByteBuffer();
			buffer.FormatCmd_ReadOneMail(mailId);
			GlobalRef.s_ml.Send(buffer.ToBytes(), false);
			for (int i = 0; i< GlobalRef.s_ri.m_MailList.Count; ++ i)
			{
				if (GlobalRef.s_ri.m_MailList[i].mailId == mailId) 
				{
					if(GlobalRef.s_ri.m_MailList[i].mailType == (ushort)EMailType.FRIEND_ADD)
					{
						MailConf mailConf = new MailConf ();
						// Friend-add mails grant nothing visible, so the popup flag is cleared.
						m_bShowReceiveAmi = false;
						ByteBuffer buffer2 = new ByteBuffer();
						buffer2.FormatCmd_AcceptOneMail(mailId);
						GlobalRef.s_ml.Send(buffer2.ToBytes(), false);
					}
					else if(GlobalRef.s_ri.m_MailList[i].mailType == (ushort)EMailType.FRIEND_SENDSTAMINA)
					{
						MailConf mailConf = new MailConf ();
						// If the mail config lookup fails, the claim is still sent but no popup is
						// prepared.
						if (MailConfigManager.Instance().GetMailConfById(GlobalRef.s_ri.m_MailList[i].mailContentId, out mailConf))
						{
							m_bShowReceiveAmi = true;
							ShowMailReceiveSurface(mailConf.Type,mailConf.mailNumber);
						}
						ByteBuffer buffer3 = new ByteBuffer();
						buffer3.FormatCmd_AcceptOneMail(mailId);
						GlobalRef.s_ml.Send(buffer3.ToBytes(), false);
					}
					break;
				}
			}
			
			for (int x = 0; x < GlobalRef.s_ri.m_systemMailInfoList.Count; ++ x)
			{
				if (GlobalRef.s_ri.m_systemMailInfoList[x].mailId == mailId) 
				{
					if(GlobalRef.s_ri.m_systemMailInfoList[x].isAttachment == 1)
					{
						// This branch fills the popup without setting m_bShowReceiveAmi, so Update
						// will only show it if the flag was already true.
						MailConf mailConf = new MailConf ();
						if (MailConfigManager.Instance().GetMailConfById(GlobalRef.s_ri.m_systemMailInfoList[x].mailContentId, out mailConf))
						{
						ShowMailReceiveSurface(mailConf.Type,mailConf.mailNumber);
						}
						ByteBuffer buffer3 = new ByteBuffer();
						buffer3.FormatCmd_AcceptOneMail(mailId);
						GlobalRef.s_ml.Send(buffer3.ToBytes(), false);
						break;
					}
				}
			}

			
		}
		
		
	}

    GameObject msgObj;
    IEnumerator HideMessage()
    {
        // Without the object found in Init the coroutine ends immediately.
        if (msgObj != null)
        {
            msgObj.SetActive(true);
            yield return new WaitForSeconds(2f);
            msgObj.SetActive(false);
        }
    }

    public void RefMessageListItem()
    {
        if (m_currentSurface == null)
        {
            return;
        }

		// DestroyImmediate removes the old rows from the grid at once, so the layout pass below
		// only sees the new page.
		for(int index = 0; index < m_allMessage.Count; ++ index)
		{
			DestroyImmediate(m_allMessage[index].gameObject);
		}

		m_allMessage.Clear();


		// Item total for the active tab. It drives clamping of the page offset and whether a
		// "next" button is needed.
		int mailListCount = 0;
		if (m_showFriendMailClick) 
		{
			mailListCount = GlobalRef.s_ri.m_applyFriendList.Count + GlobalRef.s_ri.m_MailList.Count ;
		}
		else
		{
			mailListCount = GlobalRef.s_ri.m_systemMailInfoList.Count;
		}

		// 当前页已无消息时回到上一页
		while (m_currentMaxIndex >= m_maxListNum && m_currentMaxIndex >= mailListCount)
		{
			m_currentMaxIndex -= m_maxListNum;
		}
		
		int inviteFriendTotalCount = 0;
		if (m_showFriendMailClick) 
		{
			// Applications occupy the first positions of the combined friend list. Example: with 4
			// applications, page 0 shows applications 0-3, and later pages show none because i
			// starts at or above 10.
			for (int i = m_currentMaxIndex; i < m_currentMaxIndex + m_maxListNum && i < GlobalRef.s_ri.m_applyFriendList.Count; ++ i)
			{
				inviteFriendTotalCount ++;
				// Once the rows on this page reach m_maxFriendInviteNum (15), the oldest row is destroyed
				// before a new one is added, so the list never grows past that bound.
				if (i - m_currentMaxIndex >= m_maxFriendInviteNum)
				{
					DestroyImmediate(m_allMessage[0 ].gameObject);
					m_allMessage.RemoveAt(0);
				}
				GameObject tempItemObj = Instantiate(m_friendInviteItemPref, Vector3.zero, Quaternion.identity) as GameObject;
				tempItemObj.name = GlobalRef.s_ri.m_applyFriendList[i].applyRoleId.ToString();
				tempItemObj.transform.FindChild("Button_accept").GetComponent<UIButtonMessage>().target = this.gameObject;
				tempItemObj.transform.FindChild("Button_repulse").GetComponent<UIButtonMessage>().target = this.gameObject;
				UILabel tempLabel1 = tempItemObj.transform.FindChild("lbl_roleLv").GetComponent<UILabel>();
				tempLabel1.text = GlobalRef.s_ri.m_applyFriendList[i].cardLevel.ToString();

				tempItemObj.transform.FindChild("lbl_friendName").GetComponent<UILabel>().text = GlobalRef.s_ri.m_applyFriendList[i].applyRoleName;
				HeroConf hiscard0 = new HeroConf();
				if (HeroConfigManager.Instance().getHeroConfById(GlobalRef.s_ri.m_applyFriendList[i].cardId, out hiscard0)) 
				{
					UIAtlas hiscard0Atlas = null;
					GlobalRef.s_gr.GetAtlas(hiscard0.iconName,EItemType.HERO,out hiscard0Atlas);
					if (hiscard0Atlas != null)
					{
						tempItemObj.transform.FindChild("spr_friendIcon").GetComponent<UISprite>().atlas = hiscard0Atlas;
					}
					tempItemObj.transform.FindChild("spr_friendIcon").GetComponent<UISprite>().spriteName = hiscard0.iconName.ToString();
				}

				string tempChar = "1个月之前";
				// Elapsed seconds map to labels as follows: 0 gives the within-an-hour label; 1 to
				// 604799 gives floor(t/86400)+1 days (for example, 90000 gives 2); 604800 to
				// 2591999 gives floor(t/604800)+1 weeks (for example, 1000000 gives 2); anything
				// larger gives the one-month label.
				if (GlobalRef.s_ri.m_applyFriendList[i].applyTime > 0 && GlobalRef.s_ri.m_applyFriendList[i].applyTime < m_oneWeekSecondNum)
				{
					uint dayNum = GlobalRef.s_ri.m_applyFriendList[i].applyTime / m_oneDaySecondNum;
					dayNum ++;
					tempChar = dayNum.ToString() + "天内";
				}
				else if (GlobalRef.s_ri.m_applyFriendList[i].applyTime >= m_oneWeekSecondNum && GlobalRef.s_ri.m_applyFriendList[i].applyTime < m_oneMonthSecondNum)
				{
					uint weekNum = GlobalRef.s_ri.m_applyFriendList[i].applyTime / m_oneWeekSecondNum;
					weekNum ++;
					tempChar = weekNum.ToString() + "周内";
				}
				else if(GlobalRef.s_ri.m_applyFriendList[i].applyTime >= m_oneMonthSecondNum)
				{
					tempChar = "1个月之前";
				}
				else if(GlobalRef.s_ri.m_applyFriendList[i].applyTime == 0)
				{
					tempChar = "1个小时内";
				}
				tempItemObj.transform.FindChild("lbl_lastAcceptTime").GetComponent<UILabel>().text = tempChar;
				
				
				string tempLoginTimeChar = "1个月之前";
				// Same mapping as the application-time label, applied to the login value.
				if (GlobalRef.s_ri.m_applyFriendList[i].loginTime > 0 && GlobalRef.s_ri.m_applyFriendList[i].loginTime < m_oneWeekSecondNum)
				{
					uint dayNum = GlobalRef.s_ri.m_applyFriendList[i].loginTime / m_oneDaySecondNum;
					dayNum ++;
					tempLoginTimeChar = dayNum.ToString() + "天内";
				}
				else if (GlobalRef.s_ri.m_applyFriendList[i].loginTime >= m_oneWeekSecondNum && GlobalRef.s_ri.m_applyFriendList[i].loginTime < m_oneMonthSecondNum)
				{
					uint weekNum = GlobalRef.s_ri.m_applyFriendList[i].loginTime / m_oneWeekSecondNum;
					weekNum ++;
					tempLoginTimeChar = weekNum.ToString() + "周内";
				}
				else if (GlobalRef.s_ri.m_applyFriendList[i].loginTime >= m_oneMonthSecondNum)
				{
					tempLoginTimeChar = "1个月之前";
				}
				else if (GlobalRef.s_ri.m_applyFriendList[i].loginTime == 0)
				{
					tempLoginTimeChar = "1个小时内";
				}
				tempItemObj.transform.FindChild("lbl_lastLoginTime").GetComponent<UILabel>().text = tempLoginTimeChar;

				tempItemObj.transform.parent = m_friendInviteItemFather;
				tempItemObj.transform.localScale = new Vector3(1f, 1f, 1f);
				tempItemObj.transform.localPosition = new Vector3(tempItemObj.transform.localPosition.x, tempItemObj.transform.localPosition.y, 0f);
				// The prefab's own panel is removed so the row is drawn under the list's clipping
				// panel.
				UIPanel tempPanel = tempItemObj.GetComponent<UIPanel>();
				if (tempPanel != null)
				{
					Destroy(tempPanel);
				}
				
				tempItemObj.gameObject.SetActive(true);
				m_allMessage.Add(tempItemObj);
			}
		}

		// Count of application rows already placed; used as a list index if the mail loop ever
		// exceeds m_maxMailNum.
		int messageItemNum = m_allMessage.Count;
		// Maps the page offset into the mail list by skipping the applications before it. Example:
		// 4 applications, offset 10, gives mail index 6, so the page shows mails 6-15.
		int mailStartIndex = m_showFriendMailClick ? Mathf.Max(0, m_currentMaxIndex - GlobalRef.s_ri.m_applyFriendList.Count) : m_currentMaxIndex;
		List<MailInfo> tempListMailInfo = new List<MailInfo>();
		if (m_showFriendMailClick) 
		{
			tempListMailInfo = GlobalRef.s_ri.m_MailList;
		}
		else
		{
			tempListMailInfo = GlobalRef.s_ri.m_systemMailInfoList;
		}
		
		// Remaining slots are page size minus application rows placed. Example: 4 applications on
		// page 0 leave 6 mail rows.
		for (int index = mailStartIndex; index < mailStartIndex + m_maxListNum - inviteFriendTotalCount && index < tempListMailInfo.Count; ++index)
		{
			if (index - mailStartIndex >= m_maxMailNum)//大于等于15个 删除第一个item
			{
				if (messageItemNum >= 0)
				{
					DestroyImmediate(m_allMessage[messageItemNum].gameObject);
					m_allMessage.RemoveAt(messageItemNum);
				}
			}
			
			GameObject tempMailObj = Instantiate(m_mailItemPref, Vector3.zero, Quaternion.identity) as GameObject;
			tempMailObj.name = tempListMailInfo[index].mailId.ToString();
			tempMailObj.transform.FindChild("btn_delete").GetComponent<UIButtonMessage>().target = this.gameObject;
			tempMailObj.transform.FindChild("btn_accept").GetComponent<UIButtonMessage>().target = this.gameObject;
			tempMailObj.transform.FindChild("btn_agree").GetComponent<UIButtonMessage>().target = this.gameObject;
			string strMail = string.Empty;
			// Mail text is a configured template with "%s" replaced by the sender's name; a
			// missing template leaves the label empty.
			string strT = MailConfigManager.Instance().GetMailStrById(tempListMailInfo[index].mailContentId);
			if(strT != null)
			{
				string strTemp = tempListMailInfo[index].friendName;
				strMail = strT.Replace("%s",strTemp);
			}
			tempMailObj.transform.FindChild("lbl_content").GetComponent<UILabel>().text = strMail;
			// Friend-add mails show the agree button; every other type shows the accept button.
			if(tempListMailInfo[index].mailType == (ushort)EMailType.FRIEND_ADD)
			{
                tempMailObj.transform.FindChild("btn_accept").gameObject.SetActive(false);
                tempMailObj.transform.FindChild("btn_agree").gameObject.SetActive(true);
			}
			else
			{
                tempMailObj.transform.FindChild("btn_accept").gameObject.SetActive(true);
                tempMailObj.transform.FindChild("btn_agree").gameObject.SetActive(false);

			}

			if(tempListMailInfo[index].mailType != (ushort)EMailType.FRIEND_ADD)
			{
				// For non-friend-add mails, accept is enabled only when the mail has an attachment
				// (isAttachment == 1) and isRead is not 1.
				if(tempListMailInfo[index].isAttachment != 1)
				{
					tempMailObj.transform.FindChild("btn_accept").GetComponent<UIImageButton>().isEnabled = false;
					tempMailObj.transform.FindChild("btn_accept").GetComponent<UIImageButton>().UpdateImage();
				}
				else if(tempListMailInfo[index].isRead == 1)
				{
					tempMailObj.transform.FindChild("btn_accept").GetComponent<UIImageButton>().isEnabled = false;
					tempMailObj.transform.FindChild("btn_accept").GetComponent<UIImageButton>().UpdateImage();
				}
				else
				{
					tempMailObj.transform.FindChild("btn_accept").GetComponent<UIImageButton>().isEnabled = true;
					tempMailObj.transform.FindChild("btn_accept").GetComponent<UIImageButton>().UpdateImage();
				}
			}
			if(tempListMailInfo[index].mailType == (ushort)EMailType.FRIEND_ADD)
			{
				// For friend-add mails, the agree button is changed only once isRead is 1. It is
				// then enabled if isAttachment is 1, otherwise disabled. Unread mails keep the
				// prefab's default state.
				if(tempListMailInfo[index].isRead == 1)
				{
					if(tempListMailInfo[index].isAttachment != 1)
					{
						tempMailObj.transform.FindChild("btn_agree").GetComponent<UIImageButton>().isEnabled = false;
						tempMailObj.transform.FindChild("btn_agree").GetComponent<UIImageButton>().UpdateImage();
					}
					else if(tempListMailInfo[index].isRead == 1)
					{
						tempMailObj.transform.FindChild("btn_agree").GetComponent<UIImageButton>().isEnabled = true;
						tempMailObj.transform.FindChild("btn_agree").GetComponent<UIImageButton>().UpdateImage();
					}
					else
					{
						tempMailObj.transform.FindChild("btn_agree").GetComponent<UIImageButton>().isEnabled = false;
						tempMailObj.transform.FindChild("btn_agree").GetComponent<UIImageButton>().UpdateImage();
					}
				}
			}
			//头像
			switch((EMailAttachmentType)tempListMailInfo[index].accInfo.itemType){
			case EMailAttachmentType.STAMINA:
			{
				tempMailObj.transform.FindChild("spr_mailIcon").GetComponent<UISprite>().spriteName = "icon_rw_jnhp";
				break;
			}
			case EMailAttachmentType.REQUEST_STAMINA:
			{
				tempMailObj.transform.FindChild("spr_mailIcon").GetComponent<UISprite>().spriteName = "icon_rw_jnhp";
				break;
			}
			default :break;
				
			}
			tempMailObj.transform.parent = m_friendInviteItemFather;
			tempMailObj.transform.localScale = new Vector3(1f, 1f, 1f);
			tempMailObj.transform.localPosition = new Vector3(tempMailObj.transform.localPosition.x, tempMailObj.transform.localPosition.y, 0f);
			UIPanel tempPanel = tempMailObj.GetComponent<UIPanel>();
			if (tempPanel != null)
			{
				Destroy(tempPanel);
			}
			
			tempMailObj.gameObject.SetActive(true);

			m_allMessage.Add(tempMailObj);
		}

		if (m_allMessage.Count > 0) 
		{
			// A "next" button, named "-2", is added at the end only when items remain beyond this
			// page. Example: 25 items at offset 10 qualifies, because 25 is greater than 20.
			if (mailListCount > m_currentMaxIndex + m_maxListNum)
			{
				m_loadMorePref = Resources.Load("prefabs/ItemVertical") as GameObject;
				GameObject tempObj = Instantiate(m_loadMorePref, Vector3.zero, Quaternion.identity) as GameObject;
				// OnMessageListLoadMore parses this name, so it must stay an integer string.
				tempObj.name = -2 + string.Empty;
				tempObj.GetComponent<UIButtonMessage>().target = this.gameObject;
				tempObj.GetComponent<UIButtonMessage>().functionName = "OnMessageListLoadMore";
				tempObj.transform.parent = m_friendInviteItemFather;
				tempObj.transform.localScale = new Vector3(1f, 1f, 1f);
				UIPanel tempPanel = tempObj.GetComponent<UIPanel>();
				if (tempPanel != null)
				{
					Destroy(tempPanel);
				}
				
				tempObj.gameObject.SetActive(true);

				Transform tempLabel = tempObj.transform.FindChild("spr_value");
				tempLabel.localEulerAngles = new Vector3(0f, 0f, -90f);
				
				tempObj.transform.localPosition = new Vector3(tempObj.transform.localPosition.x, tempObj.transform.localPosition.y, 0f);
				m_allMessage.Add(tempObj);

			}
			

			// On any page after the first, a "previous" button named "-1" is put at the front. The
			// panel is moved up and its clip height reduced by one cell, so the first data row
			// appears where it would on page 0.
			if (m_currentMaxIndex != 0) 
			{
				m_loadMorePref = Resources.Load("prefabs/ItemVertical") as GameObject;
				GameObject tempObj = Instantiate(m_loadMorePref, Vector3.zero, Quaternion.identity) as GameObject;
				tempObj.name = -1 + string.Empty;
				tempObj.GetComponent<UIButtonMessage>().target = this.gameObject;
				tempObj.GetComponent<UIButtonMessage>().functionName = "OnMessageListLoadMore";
				tempObj.transform.parent = m_friendInviteItemFather;
				tempObj.transform.localScale = new Vector3(1f, 1f, 1f);
				UIPanel tempPanel = tempObj.GetComponent<UIPanel>();
				if (tempPanel != null)
				{
					Destroy(tempPanel);
				}

				tempObj.gameObject.SetActive(true);
			
				tempObj.transform.localPosition = new Vector3(tempObj.transform.localPosition.x, tempObj.transform.localPosition.y, 0f);
				
				m_allMessage.Insert(0, tempObj);


				m_panel.transform.localPosition = new Vector3(m_panel.transform.localPosition.x, m_panelPosy + m_gridFriendInviteInfo.cellHeight , 0f);
				m_panel.clipRange = new Vector4(m_panel.clipRange.x, m_panelHeight - m_gridFriendInviteInfo.cellHeight, m_panel.clipRange.z, m_panel.clipRange.w);

				SpringPanel tempSpringPanel = m_panel.GetComponent<SpringPanel>();
				if (tempSpringPanel != null)
				{
					tempSpringPanel.target = new Vector3(tempSpringPanel.target.x, m_panelPosy + m_gridFriendInviteInfo.cellHeight , tempSpringPanel.target.z);
				}
			}
			else
			{
				// On the first page the saved position and clip height are restored, undoing any
				// earlier one-cell shift.
				m_panel.transform.localPosition = new Vector3(m_panel.transform.localPosition.x, m_panelPosy, 0f);
				m_panel.clipRange = new Vector4(m_panel.clipRange.x, m_panelHeight, m_panel.clipRange.z, m_panel.clipRange.w);
				
				SpringPanel tempSpringPanel = m_panel.GetComponent<SpringPanel>();
				if (tempSpringPanel != null)
				{
					tempSpringPanel.target = new Vector3(tempSpringPanel.target.x, m_panelPosy , tempSpringPanel.target.z);
				}
			}

			// Re-implements UIGrid's reposition over m_allMessage order instead of child order, so
			// the prepended "previous" button lands in the first cell. rowCount advances along the
			// arrangement axis and wraps after maxPerLine items when maxPerLine is positive.
			int rowCount = 0;
			int columnCount = 0;
			int allChildCount = m_allMessage.Count;
			for (int i = 0, imax = allChildCount; i < imax; ++i)
			{
				Transform t = m_allMessage[i].transform;
				if (!NGUITools.GetActive(t.gameObject) && m_gridFriendInviteInfo.hideInactive) continue;
				float depth = t.localPosition.z;
				t.localPosition = (m_gridFriendInviteInfo.arrangement == UIGrid.Arrangement.Horizontal) ? new Vector3(m_gridFriendInviteInfo.cellWidth * rowCount, -m_gridFriendInviteInfo.cellHeight * columnCount, depth) :
					new Vector3(m_gridFriendInviteInfo.cellWidth * columnCount, -m_gridFriendInviteInfo.cellHeight * rowCount, depth);
				
				if (++rowCount >= m_gridFriendInviteInfo.maxPerLine && m_gridFriendInviteInfo.maxPerLine > 0)
				{
					rowCount = 0;
					++columnCount;
				}
			}
		}
    }

    void OnMessageListLoadMore(GameObject obj_)
    {
        int index = 0;
        // The paging buttons are identified by their numeric names, -1 and -2; other names are
        // ignored.
        if (int.TryParse(obj_.name, out index))
        {
            if (index == -1)//加载前面的10个item
            {
                // Stepping back never goes below offset 0. Going forward has no upper check here;
                // RefMessageListItem's clamp pulls an empty page back.
                if (m_currentMaxIndex >= m_maxListNum)
                {
                    m_currentMaxIndex = m_currentMaxIndex - m_maxListNum;
                }
                RefMessageListItem();
            }
            else if (index == -2)//加载后面的10个item
            {
                m_currentMaxIndex = m_currentMaxIndex + m_maxListNum;
                
                RefMessageListItem();
            }
        }
    }

	//显示邮件数量
	public void OnShowMailNum()
	{
		//邮件系统刷新数据
		if (GlobalRef.s_ri.m_MailList.Count + GlobalRef.s_ri.m_applyFriendList.Count > 0) 
		{
			m_currentSurface.transform.FindChild("obj_friendMsg/obj_count").gameObject.SetActive(true);
			m_currentSurface.transform.FindChild("obj_friendMsg/obj_count/lbl_num").GetComponent<UILabel>().text = (GlobalRef.s_ri.m_MailList.Count + GlobalRef.s_ri.m_applyFriendList.Count).ToString();
		}
		else
		{
			m_currentSurface.transform.FindChild("obj_friendMsg/obj_count").gameObject.SetActive(false);
		}
		if (GlobalRef.s_ri.m_systemMailInfoList.Count > 0) 
		{
			m_currentSurface.transform.FindChild("obj_systemMsg/obj_count").gameObject.SetActive(true);
			m_currentSurface.transform.FindChild("obj_systemMsg/obj_count/lbl_num").GetComponent<UILabel>().text = GlobalRef.s_ri.m_systemMailInfoList.Count.ToString();
		}
		else
		{
			m_currentSurface.transform.FindChild("obj_systemMsg/obj_count").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Only m_showFriendMailClick is read when building the list; the system flag is written but
	/// not read in this class.
	/// </summary>
	private bool m_showFriendMailClick = false;
	private bool m_showSystemMailClick = false;
	/// <summary>
	/// Switching tabs keeps the current page offset; the clamp in RefMessageListItem moves it back
	/// if the new tab has fewer items.
	/// </summary>
	public void FriendMsgClick()
	{
		m_showFriendMailClick = true;
		m_showSystemMailClick = false;
		RefMessageListItem ();
	}
	public void SystemMsgClick()
	{
		m_showFriendMailClick = false;
		m_showSystemMailClick = true;
		RefMessageListItem ();
	}

 
	/// <summary>
	/// Writes the amount and shows one currency sprite: 1 shows coin, 2 shows power, 3 shows
	/// diamond. Other types only log and leave the sprites as they were.
	/// </summary>
	public void ShowMailReceiveSurface(ushort type, uint money)
	{
		m_mailReceiveAmi.transform.FindChild ("lbl_number").GetComponent<UILabel> ().text = money.ToString ();
		switch (type) {
		case 1:
			m_mailReceiveAmi.transform.FindChild ("spr_coin").gameObject.SetActive(true);
			m_mailReceiveAmi.transform.FindChild ("spr_diamond").gameObject.SetActive(false);
			m_mailReceiveAmi.transform.FindChild ("spr_power").gameObject.SetActive(false);
				break;
		case 2:
			m_mailReceiveAmi.transform.FindChild ("spr_coin").gameObject.SetActive(false);
			m_mailReceiveAmi.transform.FindChild ("spr_diamond").gameObject.SetActive(false);
			m_mailReceiveAmi.transform.FindChild ("spr_power").gameObject.SetActive(true);
			break;
		case 3:
			m_mailReceiveAmi.transform.FindChild ("spr_coin").gameObject.SetActive(false);
			m_mailReceiveAmi.transform.FindChild ("spr_diamond").gameObject.SetActive(true);
			m_mailReceiveAmi.transform.FindChild ("spr_power").gameObject.SetActive(false);
			break;
		default:
			Debug.Log("Error ==== Don't find the type!!!");
				break;
		}

	}

    //MSG DELETE SURE
	private ushort m_iMailIdDeleteSure;
	public void OnClick_Cancel()
	{
		m_cMsgDeleteSure.SetActive(false);
	}
	/// <summary>
	/// Deletes the stored mail and closes the panel. The list refreshes when the server's reply
	/// sets a parse flag.
	/// </summary>
	public void OnClick_Delete()
	{
		ByteBuffer buffer = new ByteBuffer();
		buffer.FormatCmd_DeleteOneMail(m_iMailIdDeleteSure);
		GlobalRef.s_ml.Send(buffer.ToBytes(), true);
		m_cMsgDeleteSure.SetActive(false);
	}
}
