/*
 * Drives the login scene: it shows the login surface, starts the login-server connection, waits
 * for the lobby to report success, and then lets the player enter the gateway, create a role or
 * load the main scene. Most work runs from Update, which polls static flags set by other code
 * (GlobalRef.s_updateResOk, MainLogic.s_loginLobbyOk and the ParseLogon flags) and clears each one
 * before acting, so each fires once. Platform login callbacks and the server buttons all feed the
 * same path by raising GlobalRef.s_updateResOk, which makes Update reload configuration and
 * reconnect after a 3 second delay. Static helpers reach the scene through s_instance, so Start
 * must have run first. Config file hashes can also be compared with server hashes, and mismatched
 * files are downloaded into StreamingAssets.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.IO;  

public class Login : MonoBehaviour
{
	public GameObject m_enterBut; //进入按钮
	public GameObject m_sprBg; //背景
	public GameObject m_login1OutEffect; //界面切换过渡
	public GameObject m_createRoleObj; //创建角色界面
	public GameObject m_loginSurfaceObj; //登录界面
	public GameObject m_mainPanelObj; //登录
	public GameObject m_selectServerRoot; //选择服务器

	/// <summary>
	/// Set once Update sees the lobby login succeed; OnEnterClick ignores clicks while it is false,
	/// and Update clears it again whenever a reconnect starts.
	/// </summary>
	private bool m_initOk = false;
	/// <summary>
	/// Time of the last accepted enter click; because it starts at 0, the first click only counts
	/// once Time.time passes 2 seconds.
	/// </summary>
	private float m_enterClickTime = 0.0f;
	/// <summary>
	/// Earliest time OnCreateRole accepts another create request; each accepted request pushes it 2
	/// seconds ahead.
	/// </summary>
	private float m_nextTimeCanclick = 0.0f;
	private GameObject m_effectObj = null;

	private bool m_bAccount = false; //账号切换状态
	private GameObject m_objErrorMsg; //错误提示

	/// <summary>
	/// Raised by OnCreateRole when a create request is sent; being static, it is not tied to this
	/// scene object.
	/// </summary>
	public static bool m_newRole = false;
	/// <summary>
	/// SelectMan sets 1 and SelectWomen sets 0, so the default matches the male choice.
	/// </summary>
	private byte m_roleSex = 1;
	private string m_roleName = string.Empty; //角色名字
	/// <summary>
	/// Code from the create-role form; it stays empty when the field is blank or still shows its
	/// placeholder text.
	/// </summary>
	private string m_entertainCode = string.Empty;
	/// <summary>
	/// Filled by GetMd5Hash with one entry per config path; CompareMd5 checks it against
	/// s_serverConfigMd5, which is filled elsewhere.
	/// </summary>
	internal static Dictionary<string, string> s_localConfigMd5 = new Dictionary<string, string>();
	internal static Dictionary<string, string> s_serverConfigMd5 = new Dictionary<string, string>();
	public static bool s_facebookInit = false;

	IEnumerator Start()
	{
		// Must be set before any static handler runs, since OnWinnerErrorMessage and
		// CloseNoteMessageDialog dereference s_instance.
		s_instance = this;

		m_loginSurfaceObj.SetActive (true);
		m_createRoleObj.SetActive (false);

        // The server selection root stays visible for these 2 seconds before it is hidden.
        yield return new WaitForSeconds(2.0f);
		m_selectServerRoot.SetActive(false);	

		{
			// Raising this flag makes the next Update reload config and start ConnectServer, which
			// is what begins the login sequence.
			GlobalRef.s_updateResOk = true;
			
		}
	}

	/// <summary>
	/// Base address; DownloadServerConfig appends a config key to it to form each request.
	/// </summary>
	private string url = "http://192.168.0.214/";

	/// <summary>
	/// The three platform login callbacks differ only in the suffix added to the uid and the
	/// platform id they set. Each stores the open id in PlayerPrefs and raises s_updateResOk so
	/// Update reconnects with it. For example, uid "123" becomes "123@TX" with platform id 4.
	/// </summary>
	public static void OnTencentLogin(string acc_uid)
	{
		GlobalRef.s_updateResOk = true;
		MainLogic.s_openId = acc_uid + "@TX";
		PlayerPrefs.SetString("OpenId",MainLogic.s_openId);
		MainLogic.s_pfId = 4;
	}

	public static void OnQiHooLogin(string acc_uid)
	{
		GlobalRef.s_updateResOk = true;
		MainLogic.s_openId = acc_uid + "@QIHOOO";
		PlayerPrefs.SetString("OpenId",MainLogic.s_openId);
		MainLogic.s_pfId = 3;
	}

	public static void OnWinnerLogin(string acc_uid)
	{
		GlobalRef.s_updateResOk = true;
		MainLogic.s_openId = acc_uid + "@WINNER";
		PlayerPrefs.SetString("OpenId",MainLogic.s_openId);
		MainLogic.s_pfId = 0;
	}
	/// <summary>
	/// Puts the message on the login surface note and starts a fresh 2.5 second timer whose tick
	/// hides it; Update advances the timer with Time.deltaTime. A second call replaces the static
	/// timer, so only the newest one is driven. err is not used.
	/// </summary>
	public static void OnWinnerErrorMessage(string err,string message)
	{
		s_noteMessage = message;
		GameObject tmpNote = s_instance.m_loginSurfaceObj.transform.FindChild("obj_noteMessage").gameObject;
		tmpNote.transform.FindChild("lbl_noteMessage").GetComponent<UILabel>().text = s_noteMessage;
		tmpNote.SetActive(true);
		s_timeCloseNoteMessage = new Timer(2.5f);
		s_timeCloseNoteMessage.tick += CloseNoteMessageDialog;
		s_timeCloseNoteMessage.Start ();
	}

	/// <summary>
	/// Reads the account, password and confirmation from the registration panel and passes them to
	/// the register request without local checks.
	/// </summary>
	private void OnWinnerRegister()
	{
		Transform tmpReg = m_loginSurfaceObj.transform.FindChild("obj_winnerReg");
		Platform.SendAgent.SendAccountRegistReq(tmpReg.FindChild("obj_account").GetComponent<UIInput>().text, tmpReg.FindChild("obj_password").GetComponent<UIInput>().text, tmpReg.FindChild("obj_confirmPwd").GetComponent<UIInput>().text);
	}


	public static string s_noteMessage = null;//获取文本框里面的文本
	public static Timer s_timeCloseNoteMessage = null;//获取计时


	/// <summary>
	/// Sends the account and password typed into the login panel; the log text is fixed whatever
	/// the platform.
	/// </summary>
	private void OnWinnerLogin()
	{
		Debug.Log("非Winner平台");
		Transform tmpLogin = m_loginSurfaceObj.transform.FindChild("obj_winnerLogin");
		Platform.SendAgent.SendAccountLoginReq(tmpLogin.FindChild("obj_account").GetComponent<UIInput>().text, tmpLogin.FindChild("obj_password").GetComponent<UIInput>().text);
	}

	public static void CloseNoteMessageDialog()
	{
		Debug.Log("CloseNoteMessageDialog:" + s_noteMessage);
		s_instance.m_loginSurfaceObj.transform.FindChild("obj_noteMessage").gameObject.SetActive(false);
	}

	private void OnWinnerRegUI()
	{
		m_loginSurfaceObj.transform.FindChild("obj_winnerReg").gameObject.SetActive(true);
	}
	private void OnWinnerCancelRegUI()
	{
		m_loginSurfaceObj.transform.FindChild("obj_winnerReg").gameObject.SetActive(false);
	}
	private void OnWinnerChangePwdCancel()
	{
		m_loginSurfaceObj.transform.FindChild("obj_winnerRevisePwd").gameObject.SetActive(false);
	}

	private void OnWinnerRevisePwdUI()
	{	
		m_loginSurfaceObj.transform.FindChild("obj_winnerRevisePwd").gameObject.SetActive(true);
	}

	IEnumerator LoginFaceBook() {
		yield break;
	}
	public static Login s_instance = null;
	private static Dictionary<string,string >userPermissionsDict=new Dictionary<string, string>();
	/// <summary>
	/// Stored per account by prefixing the open id to the key, so changing MainLogic.s_openId
	/// changes which offset is read. It reads 0 when never set, and the setter saves PlayerPrefs
	/// immediately.
	/// </summary>
	private static int GetLastAppendFriendListOffset
	{
		get{
			return PlayerPrefs.GetInt( MainLogic.s_openId + "facebook_append_friend_offset",0);
		}
		set{
			PlayerPrefs.SetInt( MainLogic.s_openId + "facebook_append_friend_offset",value);
			PlayerPrefs.Save();
		}
	}
	int lastGetFriendCount;
	bool bNeedGetListFromServer = false;
	string nextFriendPageURI=null;
	bool bBeginningGetFriendFromFB = false;
	bool bNeedRequestLoginFB=false;
	bool bRequestLoginFB=false;
	
	/// <summary>
	/// Copies the keys of m_FbFriendInfos into an array in enumeration order and formats a
	/// friend-list request from them; an empty dictionary gives an empty array.
	/// </summary>
	private void SendPlatFormFriendList()
	{
		ByteBuffer bBuffer = new ByteBuffer();
		string[] FriendIdList = new string[GlobalRef.s_ri.m_FbFriendInfos.Count];
		int j = 0;
		foreach(string idx in GlobalRef.s_ri.m_FbFriendInfos.Keys)
		{
		   FriendIdList[j] = idx;
		   j++;
		}
		bBuffer.FormatCmd_ReqFriendList(FriendIdList);
	}

	private void Update()
	{
		// Only OnWinnerErrorMessage creates the note timer, so until then this is null and
		// skipped.
		if (s_timeCloseNoteMessage != null)
		{
			s_timeCloseNoteMessage.Update(Time.deltaTime);
		}

		// Runs once per successful lobby login: m_initOk turns true below, so later frames skip
		// this block until a reconnect clears the flag.
		if (!m_initOk && MainLogic.s_loginLobbyOk)
		{
			GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);

			// The lobby reply has arrived, so the wait overlay and its timeout coroutine are
			// stopped.
			GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
			
			m_enterBut.SetActive(true);
			m_enterBut.GetComponent<Collider>().enabled = true;
			m_enterBut.transform.FindChild("Background").GetComponent<UISprite>().color = Color.white;
			string pathAssetBundle = string.Empty;
			if (GlobalRef.s_ml.GetAreaInfoById(ref pathAssetBundle, ref GlobalRef.s_ml.m_selectedIp, ref GlobalRef.s_ml.m_selectedPort))
			{
			}

			Resources.UnloadUnusedAssets();
			
			m_initOk = true;
			
			StartCoroutine("Init");

			m_login1OutEffect.SetActive(true);
			m_login1OutEffect.GetComponent<Animation>().Play("Login1In");
		}

		// Each ParseLogon flag is cleared before its coroutine starts, so one server reply
		// triggers one transition.
		if (ParseLogon.s_bEnterCreateRole)
		{
			ParseLogon.s_bEnterCreateRole = false;
			StartCoroutine("EnterCreateRole");
		}

		if (ParseLogon.s_bEnterMain)
		{
			ParseLogon.s_bEnterMain = false;
			StartCoroutine("EnterMain");
		}
		// Reconnect path. XML is reloaded only when no props are loaded yet. Both login flags are
		// reset so the lobby block above waits for a fresh reply, and the connection starts after
		// ConnectServer's delay.
		if (GlobalRef.s_updateResOk)
		{
			GlobalRef.s_gr.OnLevelWasLoaded();
			GlobalRef.s_updateResOk = false;
			if (ConfigManager.Instance().m_props.Count == 0)
			{
				GlobalRef.s_gr.LoadXml();
			}
			
			m_initOk = false;
			MainLogic.s_loginLobbyOk = false;
			StartCoroutine(ConnectServer());
		}

		//招待码错误
		if (ParseLogon.s_zhaoDaiMaError)
		{
			// Shows the invitation code error; the sure button is routed to this object so
			// OnClickSure closes the dialog.
			ParseLogon.s_zhaoDaiMaError = false;
			m_objErrorMsg = m_createRoleObj.transform.FindChild("obj_errorMsg").gameObject;
			m_objErrorMsg.transform.FindChild("lbl_errorMsg").GetComponent<UILabel>().text = "找不到该招代码，输入有错";
			m_objErrorMsg.transform.FindChild("btn_sure").GetComponent<UIButtonMessage>().target = gameObject;
			m_objErrorMsg.SetActive(true);
		}

		//角色名字合法性校验
		if (!GlobalRef.s_ri.m_roleNameIsTrue)
		{
			// The flag is inverted: false means the name was rejected. It is set back to true
			// first, so the dialog opens once per rejection.
			GlobalRef.s_ri.m_roleNameIsTrue = true;
			m_objErrorMsg = m_createRoleObj.transform.FindChild("obj_errorMsg").gameObject;
			m_objErrorMsg.transform.FindChild("lbl_errorMsg").GetComponent<UILabel>().text = "名字不合法，请重新输入";
			m_objErrorMsg.transform.FindChild("btn_sure").GetComponent<UIButtonMessage>().target = gameObject;
			m_objErrorMsg.SetActive(true);
		}


		// The HTTP session manager singleton is pumped every frame from here.
		Game.Base.Singleton<Platform.Winner.HttpSessionManager>.GetInstance().Update();
	}

	private void Init()
	{		
		m_enterBut.SetActive(true);
	}	

	IEnumerator ConnectServer()
	{
		// Waits 3 seconds before starting the login-server connection.
		yield return new WaitForSeconds(3.0f);
		StartCoroutine(GlobalRef.s_ml.ConnectToLoginServer());
	}

	//登录界面切换账号
	void OncAccountChangeClick()
	{
		// Sends a logout request with the credentials currently typed in the login panel.
		Transform tmpLogin = m_loginSurfaceObj.transform.FindChild("obj_winnerLogin");
		Platform.SendAgent.SendAccountLogoutReq(tmpLogin.FindChild("obj_account").GetComponent<UIInput>().text, tmpLogin.FindChild("obj_password").GetComponent<UIInput>().text);
	}

	void OncAccountSureClick()
	{
	}

	//打开区服列表
	void OnOpenAreaList()
	{
		if (m_effectObj != null)
		{
			Destroy(m_effectObj);
		}
		m_enterBut.SetActive(true);
		m_login1OutEffect.GetComponent<Animation>().Play("Login1Out");
	}

	//选择区
	void OnSelectArea(GameObject area_)
	{
		m_login1OutEffect.GetComponent<Animation>().Play("Login1In");
	}

	//区服列表返回
	void OnAreaListBack()
	{
		m_login1OutEffect.GetComponent<Animation>().Play("Login1In");
	}

	//进入游戏
	void OnEnterClick()
	{
		// Two gates apply: the lobby must be ready, and more than 2 seconds must have passed since
		// the last accepted click. Example: after a click accepted at 10.0, a click at 11.5 is
		// ignored and one at 12.1 goes through.
		if (m_initOk && Time.time - m_enterClickTime > 2.0f)
		{
			GlobalRef.s_ml.ConnectToGatewayServer();
			m_enterClickTime = Time.time;
		}
	}

	//进入创建角色界面
	IEnumerator EnterCreateRole()
	{
		if (m_effectObj != null)
		{
			Destroy(m_effectObj);
		}
		
		// Records the create-role UI step and clears the wait overlay started earlier.
		GlobalRef.DoUILogReq(EUILog.UILOG_CREATEROLE);
		GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
		GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
		


		m_loginSurfaceObj.GetComponent<Animation>().Play();
		
		// The login surface animation gets half a second before the panel is hidden.
		// CreatRoleObjShow then waits another half second, so the form appears about 1 second
		// after the flag.
		yield return new WaitForSeconds(0.5f);
		m_sprBg.GetComponent<Animation>().Play("LoginBgLeftMove");
		m_loginSurfaceObj.SetActive(false);
		StartCoroutine("CreatRoleObjShow");
	}

	IEnumerator CreatRoleObjShow()
	{
		yield return new WaitForSeconds(0.5f);

		m_createRoleObj.SetActive(true);
		// A random name is filled in each time the form is shown.
		randomButtonClick();
	}
	

	//进入游戏主界面
	void EnterMain()
	{
		if (m_effectObj != null)
		{
			Destroy(m_effectObj);
		}
		
		m_enterBut.SetActive(false);


		// Loads the "Main" scene after the effect and enter button are cleared.
		GlobalRef.LoadSceneLevel("Main");
	}

	//创建角色按钮
	void createButtonClick()
	{      
		//名字长度检测
		GameObject letterName = m_createRoleObj.transform.FindChild("Info/obj_name").gameObject;
		if( null != letterName )
		{
			UIInput mons = letterName.GetComponent<UIInput>();
			if( null != mons )
			{
				// Counts UTF-16 chars, so a name of 2 to 8 characters passes; an empty field, a
				// single character or 9 characters opens the error dialog and stops creation.
				int nameLength = mons.text.Length;
				
				if( nameLength > 8 || nameLength < 2 )
				{
					m_objErrorMsg = m_createRoleObj.transform.FindChild("obj_errorMsg").gameObject;
					m_objErrorMsg.transform.FindChild("lbl_errorMsg").GetComponent<UILabel>().text = "名字仅限输入2-8位字符";
					m_objErrorMsg.transform.FindChild("btn_sure").GetComponent<UIButtonMessage>().target = gameObject;
					
					m_objErrorMsg.SetActive(true);
					Debug.Log("new role name is too long");
					return;
				}
				
				//获取角色名字
				m_roleName = mons.text;
			}
		}
		
		//招待码字符个数检测
		GameObject letterAdd2 = m_createRoleObj.transform.FindChild("Info/obj_receive").gameObject;
		if( null != letterAdd2 )//获取招待吗
		{
			UIInput mons = letterAdd2.GetComponent<UIInput>();
			if( null != mons )
			{
				// Counts bytes under Encoding.Default, not characters, so 10 ASCII characters pass
				// while multibyte characters change the count. An empty field and the placeholder
				// text are both accepted and give an empty code.
				int codeLength = Encoding.Default.GetBytes(mons.text).Length;

				if (codeLength != 10 && mons.text != "请输入招待码" && codeLength != 0)
				{
					m_objErrorMsg = m_createRoleObj.transform.FindChild("obj_errorMsg").gameObject;
					m_objErrorMsg.transform.FindChild("lbl_errorMsg").GetComponent<UILabel>().text = "招待码长度不对，长度必须是10位";
					m_objErrorMsg.transform.FindChild("btn_sure").GetComponent<UIButtonMessage>().target = gameObject;
					
					m_objErrorMsg.SetActive(true);
					Debug.Log("new role receive is error");
					return;
				}

				//获取招待码
				m_entertainCode = mons.text != "请输入招待码" ? mons.text : string.Empty;
			}
		}
		
		// Reached only when both checks pass or their fields are absent; the request uses the
		// stored m_roleName and m_entertainCode.
		OnCreateRole();        
	}

	//默认取随机名字
	void randomButtonClick()
	{
		// Both name lists must be non-empty, otherwise the field is left unchanged. Random.Range
		// with int bounds excludes the maximum, so each index stays inside its list.
		if (TextConfigManager.Instance().m_localFirstNameInfo.Count > 0
		    && TextConfigManager.Instance().m_localSecNameInfo.Count > 0)
		{
			int tmpFirstNameValue = UnityEngine.Random.Range(0, TextConfigManager.Instance().m_localFirstNameInfo.Count);
			string tmpNewName = TextConfigManager.Instance().m_localFirstNameInfo[tmpFirstNameValue];
			int tmpSecNameValue = UnityEngine.Random.Range(0, TextConfigManager.Instance().m_localSecNameInfo.Count);
			//拼接两个名字
			tmpNewName += TextConfigManager.Instance().m_localSecNameInfo[tmpSecNameValue];
			
			GameObject letterAdd1 = m_createRoleObj.transform.FindChild("Info/obj_name").gameObject;
			if( null != letterAdd1 )
			{
				UIInput mons = letterAdd1.GetComponent<UIInput>();
				if( null != mons )
				{
					mons.text = tmpNewName;
				}
			}
		}
	}

	//内网服务器
	void Server1()
	{
		// Server1 and Server2 only set the login server address and port; nothing reconnects until
		// s_updateResOk is raised.
		MainLogic.s_loginServerIp = "192.168.0.96";
		MainLogic.s_loginServerPort = 16300;
		Debug.Log("Select server ip: " + MainLogic.s_loginServerIp);
	}
	
	//测试服务器
	void Server2()
	{
		MainLogic.s_loginServerIp = "game-login.example"; 
		MainLogic.s_loginServerPort = 18004;
		Debug.Log("Select server ip:" + MainLogic.s_loginServerIp + ",port:" + MainLogic.s_loginServerPort);
	}
	
	void BNewbieGuide()
	{
		// Switches the newbie guide off for the current role.
		GlobalRef.s_ri.m_myBase.bOpenNewbieGuide = false;
		
		{
			Debug.Log("NewbieGuide: Close!");
		}
	}
	
	//请求角色信息
	void OnCreateRole()
	{
		float clickInterval = 2.0f;

		// Throttle: requests are dropped until m_nextTimeCanclick has passed. Example: a request
		// at 5.0 sets it to 7.0, so clicks before 7.0 do nothing.
		if (m_nextTimeCanclick < Time.time)
		{
			GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);

			// These saved PlayerPrefs keys, and "Cartoon" below, are removed whenever a create
			// request is sent.
			if( PlayerPrefs.HasKey("BarrierType") )
			{
				PlayerPrefs.DeleteKey("BarrierType");
			}
			if( PlayerPrefs.HasKey("BarrierIndex") )
			{
				PlayerPrefs.DeleteKey("BarrierIndex");
			}

			if( PlayerPrefs.HasKey("faileId") )
			{
				PlayerPrefs.DeleteKey("faileId");
			}
			if( PlayerPrefs.HasKey("faileScore") )
			{
				PlayerPrefs.DeleteKey("faileScore");
			}

			m_newRole = true;
			
			LocalServer tmpLoAdd = new LocalServer();
			// Uses the sex set by SelectMan or SelectWomen, and the name and code stored by
			// createButtonClick.
			tmpLoAdd.LocalServer_ReqCreateRole(m_roleSex, m_roleName, m_entertainCode);
			
			m_nextTimeCanclick = Time.time + clickInterval;

			PlayerPrefs.DeleteKey("Cartoon");
		}		
	}
	
	//选择为女孩
	IEnumerator SelectWomen()
	{
		// Records the female choice, then swaps sprites. Both slots show their outgoing sprite and
		// play its out animation. After 0.3 s the incoming sprites play their in animations, and
		// after another 0.3 s role_1 is left on the women sprite and role_2 on the man sprite.
		m_roleSex = 0;
		
		m_createRoleObj.transform.FindChild("role_1/spr_man").gameObject.SetActive(true);
		m_createRoleObj.transform.FindChild("role_2/spr_women").gameObject.SetActive(true);
		
		m_createRoleObj.transform.FindChild("role_1/spr_man").GetComponent<Animation>().Play("SelectRole1ManOut");
		m_createRoleObj.transform.FindChild("role_2/spr_women").GetComponent<Animation>().Play("SelectRole2WomenOut");
		
		yield return new WaitForSeconds(0.3f);
		
		m_createRoleObj.transform.FindChild("role_1/spr_women").gameObject.SetActive(true);
		m_createRoleObj.transform.FindChild("role_2/spr_man").gameObject.SetActive(true);
		
		m_createRoleObj.transform.FindChild("role_1/spr_women").GetComponent<Animation>().Play("SelectRole1WomenIn");
		m_createRoleObj.transform.FindChild("role_2/spr_man").GetComponent<Animation>().Play("SelectRole2ManIn");
		
		yield return new WaitForSeconds(0.3f);
		
		m_createRoleObj.transform.FindChild("role_1/spr_man").gameObject.SetActive(false);
		m_createRoleObj.transform.FindChild("role_1/spr_women").gameObject.SetActive(true);
		
		m_createRoleObj.transform.FindChild("role_2/spr_man").gameObject.SetActive(true);
		m_createRoleObj.transform.FindChild("role_2/spr_women").gameObject.SetActive(false);
	}
	
	//选择为男孩
	IEnumerator SelectMan()
	{
		// Mirror of SelectWomen: it ends with role_1 on the man sprite and role_2 on the women
		// sprite.
		m_roleSex = 1;
		
		m_createRoleObj.transform.FindChild("role_1/spr_women").gameObject.SetActive(true);
		m_createRoleObj.transform.FindChild("role_2/spr_man").gameObject.SetActive(true);

		m_createRoleObj.transform.FindChild("role_1/spr_women").GetComponent<Animation>().Play("SelectRole1WomenOut");
		m_createRoleObj.transform.FindChild("role_2/spr_man").GetComponent<Animation>().Play("SelectRole2ManOut");
		
		yield return new WaitForSeconds(0.3f);
		
		m_createRoleObj.transform.FindChild("role_1/spr_man").gameObject.SetActive(true);
		m_createRoleObj.transform.FindChild("role_2/spr_women").gameObject.SetActive(true);
		
		m_createRoleObj.transform.FindChild("role_1/spr_man").GetComponent<Animation>().Play("SelectRole1ManIn");
		m_createRoleObj.transform.FindChild("role_2/spr_women").GetComponent<Animation>().Play("SelectRole2WomenIn");
		
		yield return new WaitForSeconds(0.3f);
		
		m_createRoleObj.transform.FindChild("role_1/spr_man").gameObject.SetActive(true);
		m_createRoleObj.transform.FindChild("role_1/spr_women").gameObject.SetActive(false);
		
		m_createRoleObj.transform.FindChild("role_2/spr_man").gameObject.SetActive(false);
		m_createRoleObj.transform.FindChild("role_2/spr_women").gameObject.SetActive(true);
	}

	void OnDestroy()
	{

	}

	/// <summary>
	/// Hashes a fixed list of config files. Each hash is added with Dictionary.Add, which throws on
	/// a key already present, so a second run needs s_localConfigMd5 cleared first.
	/// </summary>
	void CreateMd5Hash()
	{
		GetMd5Hash(GlobalRef.AbsFilePath("config.xml"));
		GetMd5Hash(GlobalRef.AbsFilePath("Card/cardInfoConf.xml"));
		GetMd5Hash(GlobalRef.AbsFilePath("RoleLimit/textConfig.xml"));
		GetMd5Hash(GlobalRef.AbsFilePath("RoleLimit/roleLimit.xml"));
		GetMd5Hash(GlobalRef.AbsFilePath("Tribute/suit.xml"));
		GetMd5Hash(GlobalRef.AbsFilePath("Tribute/tribute.xml"));
		GetMd5Hash(GlobalRef.AbsFilePath("Card/passiveSkill.xml"));
		GetMd5Hash(GlobalRef.AbsFilePath("Instance/instance.xml"));
		GetMd5Hash(GlobalRef.AbsFilePath("Task/task.xml"));
		GetMd5Hash(GlobalRef.AbsFilePath("Task/achieve.xml"));
		GetMd5Hash(GlobalRef.AbsFilePath("shopConf.xml"));
	}

	string GetMd5Hash(string pathName) 
	{ 
		string sReturn = string.Empty;
		string sTemp = string.Empty;

		byte[] retVal;
		FileStream file = null;
		System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider(); 
		try
		{
			// FileShare.ReadWrite lets the file be hashed while another handle has it open. Any
			// failure here leaves the hash empty, but the entry is still added below.
			file = new FileStream(pathName,FileMode.Open,FileAccess.Read,FileShare.ReadWrite);
			retVal = md5.ComputeHash(file);
			file.Close();
			// BitConverter gives pairs such as "3F-A2"; dropping the dashes leaves a 32-character
			// hex string for the 16-byte MD5.
			sTemp = BitConverter.ToString(retVal);
			sTemp = sTemp.Replace("-", string.Empty);
			sReturn = sTemp;
		} 
		catch (Exception) 
		{ 
		}

		// The key is the path from "Config" onward: ".../Data/Config/Card/x.xml" becomes
		// "Config/Card/x.xml". Without "/Config", LastIndexOf returns -1 and the whole path
		// becomes the key.
		int i = pathName.LastIndexOf("/Config");
	    string key = pathName.Substring(i + 1);
		s_localConfigMd5.Add(key, sReturn);
		return sReturn;
	}

	private void SaveMd5Xml()
	{
	}

	private void CompareMd5()
	{
		// Only keys present on both sides with different hashes are downloaded; server entries
		// with no local hash are skipped.
		foreach (KeyValuePair<string, string> item in s_serverConfigMd5)
		{
			string value;
			bool b2 = s_localConfigMd5.TryGetValue(item.Key, out value);
			if (b2 && value != item.Value)
			{
				//本地文件更新
				StartCoroutine(DownloadServerConfig(item.Key));
			}
		}
	}

	IEnumerator DownloadServerConfig(string path_)
	{
		// The config key serves both as the relative URL and as the file path under
		// StreamingAssets.
		string tmpUrl = url + path_;
		WWW configWWW = new WWW(tmpUrl);
		yield return configWWW;

		// Writes the response text as received, then releases any asset bundle the request
		// produced before disposing it.
		FormatTransform(configWWW.text, Application.streamingAssetsPath + @"/" + path_);
		if (configWWW.assetBundle != null)
		{
			configWWW.assetBundle.Unload(true);
		}
		configWWW.Dispose();
	}

	private void FormatTransform(string stream_, string filePath)
	{
		StreamWriter sw = null;
		
		try
		{
			// Passing false means no byte order mark is written.
			UTF8Encoding utf8 = new UTF8Encoding(false);
			
			using ( sw = new StreamWriter(filePath, false, utf8)) 
			{
				sw.Write(stream_);
			}
		}
		catch
		{
			// Any write failure is rethrown as a plain Exception naming the path, replacing the
			// original exception type.
			throw new Exception("存储路径错误,请检查路径" + filePath + "是否纯在！");
		}
		finally
		{ 
			// By this point the using block has already disposed the writer.
			if (sw != null)
			{
				sw.Close();
			}
		}
	}

	//确定关闭按钮
	private void OnClickSure()
	{
		// Shared close for every error dialog: whichever dialog last set m_objErrorMsg is hidden.
		if (m_objErrorMsg != null)
		{
			m_objErrorMsg.SetActive(false);
		}
	}

	//设置
	private void ClickSet()
	{
		GameObject obj = Resources.Load("Prefabs/SetGame") as GameObject;
		GameObject obj2 = GameObject.Instantiate(obj) as GameObject;
		// Setting parent keeps the world transform, which is why local position and scale are
		// reset afterwards.
		obj2.transform.parent = m_mainPanelObj.transform;
		obj2.transform.localPosition = new Vector3(0.0f, 50.0f, -3.0f);
		obj2.transform.localScale = Vector3.one;
		obj = null;
		Resources.UnloadUnusedAssets();
	}

	//选择GateWay按钮
	public void SelectServerClicked(GameObject btn_)
	{
		// The server index comes from the button name after the first underscore, so "btn_2" gives
		// 2. A name without an underscore, or with a non-numeric part, throws. Any index other
		// than 1 to 3 keeps the current address but still hides the list and reconnects.
		int index = int.Parse(btn_.name.Split('_')[1]);
		if(index == 1)
		{
			MainLogic.s_loginServerIp = "192.168.0.214";
			if(NGUITools.RandomRange(0,1)>0)
				MainLogic.s_loginServerPort = 16000;
			else
				MainLogic.s_loginServerPort = 16001;
		}
		else if(index == 2)
		{
			MainLogic.s_loginServerIp = "192.168.0.96";
			if(NGUITools.RandomRange(0,1)>0)
				MainLogic.s_loginServerPort = 16000;
			else
				MainLogic.s_loginServerPort = 16001;
		}
		else if(index == 3) 
		{
			MainLogic.s_loginServerIp = "game-login.example"; 
			if (NGUITools.RandomRange(0,1) > 0)
				MainLogic.s_loginServerPort = 18002;
			else
				MainLogic.s_loginServerPort = 18004;
		}

		m_selectServerRoot.SetActive(false);
		GlobalRef.s_updateResOk = true;

	}

	/* 为安智平台定制的方法*/
	private void onSystemError(string arg)
	{
		// Logs the error text through the Android billing instance.
		DlBillingAndroid.Instance.Log(arg);
	}

	private void onLoginSuc(string arg)
	{	
		DlBillingAndroid.Instance.Log(arg);
		//用户会员id | 账号 | 昵称 | token
		string[] split = arg.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

		// Expects exactly four fields: member id, account, nickname and token. "7|acc|nick|tok"
		// qualifies, but in "7|acc||tok" RemoveEmptyEntries drops the empty field, leaving three,
		// and the callback does nothing.
		if (split != null && split.Length == 4)
		{
			// Skipped while a reconnect is already pending; otherwise the account name becomes the
			// open id and the raised flag starts the connect path.
			if (!GlobalRef.s_updateResOk)
			{
				string memberId = split[0];
				string username = split[1];
				string nickname = split[2];
				string token = split[3];

				Debug.Log("memberId:" + memberId + " username:" + username + " nickname:" + nickname);

					MainLogic.s_openId = username;
					GlobalRef.s_updateResOk = true;

					string openId = PlayerPrefs.GetString("OpenId");
					Debug.Log("m_roleName:" + m_roleName + " s_pfId:" + MainLogic.s_pfId + " MainLogic.s_openId:" + MainLogic.s_openId);

			}
		}
	}
	
	private void onLoginFail(string arg)
	{
		DlBillingAndroid.Instance.Log(arg);
	}
	
	private void logoutsuc(string arg)
	{
	}
	
	private void logoutfail(string arg)
	{
	}
	private void logoutsysfail(string arg)
	{
	}
	
	private void dopaysuc(string arg)
	{
	}

	private void dopayfail(string arg)
	{
	}
	
	private void dopaysysfail(string arg)
	{
	}
}
