/*
 * Drives the friend-search panel. Init finds the panel's child widgets under m_currentSurface and
 * shows the player's own id. OnStartSearchClick checks the typed id against the player's own id
 * and the friend list before sending a search request. Update polls
 * ParseFriend.s_searchFriendRetType: 2 shows a tip for two seconds, and 1 hides the invite,
 * my-friend and search panels and hands over to SearchResultSurface on the same GameObject.
 * MyFriendSurface.m_invitePress chooses how Init wires the panel and is cleared on close. Init
 * must run before Update sees a reply, because Update uses the components Init caches.
 */
using System.Collections;
using UnityEngine;

public class SearchFriendSurface : MonoBehaviour  
{
    private FriendMainSurface m_friendMainSurfaceCS;
    private MyFriendSurface m_friendFaceCS;
    private InviteFriend m_inviteFriendCS;
    private MyFriendSurface m_myFriendSurfaceCS;

    public GameObject m_searchResultSurface;
    public GameObject m_currentSurface;
    private Transform m_myId;
    private Transform m_friendiD;
    
    private GameObject msgObj;
    private GameObject msgObjIsYourFriend;//玩家已经是你好友

    // Use this for initialization
    public void Init()
    {     
        m_myFriendSurfaceCS = gameObject.GetComponent<MyFriendSurface>();
        m_inviteFriendCS = gameObject.GetComponent<InviteFriend>();

        // With m_invitePress false, the is-your-friend tip is found and hidden. The other branch
        // never sets msgObjIsYourFriend, so PlayerIsYourFriend then ends at once through its null
        // check.
        if (MyFriendSurface.m_invitePress == false)
        {
            if (m_currentSurface != null)
            {
                m_myId = m_currentSurface.transform.FindChild("lbl_myId");
                m_friendiD = m_currentSurface.transform.FindChild("friendId");
                msgObj = m_currentSurface.transform.FindChild("spr_Tips").gameObject;
                msgObjIsYourFriend = m_currentSurface.transform.FindChild("spr_TipIsYourFriend").gameObject;
                msgObjIsYourFriend.SetActive(false);
                msgObj.SetActive(false);

                RefMyId();
            }
        }
        else
        {
            if (m_currentSurface != null)
            {
                m_myId = m_currentSurface.transform.FindChild("lbl_myId");
                m_friendiD = m_currentSurface.transform.FindChild("friendId");
                msgObj = m_currentSurface.transform.FindChild("spr_Tips").gameObject;

                //Button_Back点击事件
                UIButtonMessage seachBackButton = m_currentSurface.transform.FindChild("btn_back").GetComponent<UIButtonMessage>();
                seachBackButton.functionName = "OnCloseSearchFriend";

                msgObj.SetActive(false);

                RefMyId();
            }
        }
    }

    // Use this for initialization
    void Start()
    {
  
    }

    // Update is called once per frame
    void Update()
    {
        if(ParseFriend.s_searchFriendRetType == 2)
        {
            // The flag is reset before the tip starts so one reply starts one coroutine, not one
            // per frame.
            ParseFriend.s_searchFriendRetType = 0;
            StartCoroutine(SearchTipsMessage());
        } 
        if(ParseFriend.s_searchFriendRetType == 1)
        {
            // A value of 1 means a player was found: every friend panel is hidden and the result
            // panel is built through SearchResultSurface.Init.
            ParseFriend.s_searchFriendRetType = 0;
            if(m_inviteFriendCS.m_currentSurface != null)
            {              
                m_inviteFriendCS.m_currentSurface.SetActive(false);
                m_myFriendSurfaceCS.m_currentSurface.SetActive(false);
                    m_currentSurface.SetActive(false);
                    m_searchResultSurface.SetActive(true);
                SearchResultSurface cs = gameObject.GetComponent<SearchResultSurface>();
                        cs.Init();    
       
            }
        }
    }

   

    /// <summary>
    /// Shows the tip for two seconds; if msgObj was never found, nothing is shown.
    /// </summary>
    private IEnumerator SearchTipsMessage()
    {
        if (null != msgObj)
        {
            msgObj.SetActive(true);
            yield return new WaitForSeconds(2);

            msgObj.SetActive(false);
        }
    }

    private IEnumerator PlayerIsYourFriend()
    {
        if (null != msgObjIsYourFriend)
        {
            msgObjIsYourFriend.SetActive(true);
            yield return new WaitForSeconds(2);

            msgObjIsYourFriend.SetActive(false);
        }
    }

    void RefMyId()
    {   
        if(m_myId != null)
        {
            m_myId.GetComponent<UILabel>().text = GlobalRef.s_ri.m_myBase.charid.ToString();  
        } 
    }

    //返回按钮
    void OnSearchFriendBackClick()
    {
        InviteFriend cs_inviteFriend = gameObject.GetComponent<InviteFriend>();
        m_currentSurface.SetActive(false);

        //标签
        UIInput inputField = m_friendiD.GetComponent<UIInput>();
        // Puts the prompt text back so the field reads as unfilled the next time the panel opens.
        inputField.value = "请输入需要搜索的ID";

        cs_inviteFriend.m_currentSurface.SetActive(true);
    }

    void OnCloseSearchFriend()
    {
        m_currentSurface.SetActive(false);

        //标签
        UIInput inputField = m_friendiD.GetComponent<UIInput>();
        inputField.value = "请输入需要搜索的ID";

        // Clearing the flag makes the next Init take the first branch.
        MyFriendSurface.m_invitePress = false;
    }

    //点击"开始搜索"按钮
    void OnStartSearchClick()
    {
        UIInput inputField = m_friendiD.GetComponent<UIInput>();
        if (null != inputField)
        {
            ulong readFriendId = 0;
            // TryParse leaves 0 for text that is not a number, the prompt text included. For
            // example, "abc" gives 0 and reaches the tip branch below.
            ulong.TryParse(inputField.value, out readFriendId);
            // Searching one's own id returns with no message and no request.
            if (readFriendId == GlobalRef.s_ri.m_myBase.charid)
            {
                return;
            }

            // Each friend's roleId is compared; a match shows the already-a-friend tip and sends
            // nothing.
            for (int i = 0; i < GlobalRef.s_ri.m_friendInfoList.Count; ++i )
            {
                if (readFriendId == GlobalRef.s_ri.m_friendInfoList[i].roleId)
                {
                    StartCoroutine("PlayerIsYourFriend");
                    return;
                }
            }

            // Zero is never sent to the server; it only shows the search tip.
            if (0 == readFriendId)
            {
                StartCoroutine(SearchTipsMessage());
                UnityEngine.Debug.Log("Please Input Right role ID");
            }
            else
            {
                ByteBuffer buf = new ByteBuffer();

                buf.FormatCmd_ReqSearchFriend(readFriendId);

                GlobalRef.s_ml.Send(buf.ToBytes(), true);
            }            



           
        }            
        
    }

    //“返回主城”按钮
        void OnSearchFriendHomeClick()
        {
            // The waiting screen is turned on before the Main scene starts loading.
            GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
            GlobalRef.LoadSceneLevel("Main");
        }
}
