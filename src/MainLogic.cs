using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading.Tasks;

/// <summary>
/// Sits on the "MainLogic" object beside GlobalRef and is kept across scene loads. It holds the
/// one TCP connection (first to the login server, then to the gateway), sends the ByteBuffer
/// frames, polls the socket from Update and hands every received message to DispatchMsg. The
/// overlay buttons of obj_loading send their messages here.
/// Frame: 2-byte length of what follows, 1-byte category (ByteBuffer.CATEGORY_*), the message.
/// </summary>
public class MainLogic : MonoBehaviour
{
	public static string s_loginServerIp = string.Empty;
	public static int s_loginServerPort = 0;
	public static string s_openId = string.Empty;
	public static int s_pfId = 0;
	public static bool s_loginLobbyOk = false;

	// Areas from the login server, by area id. The first area of the list is the selected one.
	public static Dictionary<ushort, string> s_areaName = new Dictionary<ushort, string>();
	public static Dictionary<ushort, string> s_areaIp = new Dictionary<ushort, string>();
	public static Dictionary<ushort, int> s_areaPort = new Dictionary<ushort, int>();
	public static ushort s_selectedAreaId = 0;

	public string m_selectedIp = string.Empty;
	public int m_selectedPort = 0;

	private const float CONNECT_TIMEOUT = 5.0f;
	private const float WAIT_MSG_TIMEOUT = 10.0f;

	private TcpClient m_client = null;
	private bool m_toGateway = false;
	private byte[] m_recvBuf = new byte[65536];
	private int m_recvLen = 0;
	private byte[] m_lastPkt = null;

	/// <summary>
	/// Shows a failed request's error to the player on the wait-message overlay, whose resend
	/// button sends the request again. The text is the tip with the error's id, if there is one.
	/// </summary>
	public static void NetErrCode(byte subCmd_, byte err_)
	{
		GlobalRef.s_cmdErrorCode = err_;
		Debug.Log("NetErrCode subCmd:" + subCmd_ + " err:" + err_);
		if (GlobalRef.s_waitMsgTimeout == null)
		{
			return;
		}
		string msg = "操作失败(" + subCmd_ + "," + err_ + ")";
		if (TipsConfigManager.Instance().m_tipsConfs.ContainsKey(err_))
		{
			msg = TipsConfigManager.Instance().GetTipsInfoById(err_);
		}
		GlobalRef.s_waitMsgTimeout.transform.FindChild("lbl_msg").GetComponent<UILabel>().text = msg;
		GlobalRef.SetActive(ELoadingType.WAIT_MSG_TIMEOUT, true);
	}

	/// <summary>
	/// The one dispatch: the category picks the Parse class. LocalServer and the receive loop both
	/// come here.
	/// </summary>
	public static void DispatchMsg(byte category, byte[] msg)
	{
		switch (category)
		{
		case ByteBuffer.CATEGORY_LOGON: ParseLogon.Parse(msg); break;
		case ByteBuffer.CATEGORY_HERO: ParseHero.Parse(msg); break;
		case ByteBuffer.CATEGORY_SKILL: ParseSkill.Parse(msg); break;
		case ByteBuffer.CATEGORY_INSTANCE: ParseInstance.Parse(msg); break;
		case ByteBuffer.CATEGORY_SHOP: ParseShop.Parse(msg); break;
		case ByteBuffer.CATEGORY_FRIEND: ParseFriend.Parse(msg); break;
		case ByteBuffer.CATEGORY_MAIL: ParseMail.Parse(msg); break;
		case ByteBuffer.CATEGORY_TASK: ParseTask.Parse(msg); break;
		case ByteBuffer.CATEGORY_KING: ParseKing.Parse(msg); break;
		case ByteBuffer.CATEGORY_ATHLETIC: ParseAthletic.Parse(msg); break;
		default: Debug.Log("DispatchMsg: unknown category " + category); break;
		}
	}

	public IEnumerator ConnectToLoginServer()
	{
		// Without a sign-in the player is the one PlayerPrefs "OpenId" keeps (the last sign-in's, or a guest
		// id made on the first start).
		if (string.IsNullOrEmpty(s_openId))
		{
			s_openId = PlayerPrefs.HasKey("OpenId") ? PlayerPrefs.GetString("OpenId") : Guid.NewGuid().ToString("N") + "@GUEST";
			PlayerPrefs.SetString("OpenId", s_openId);
		}
		m_toGateway = false;
		s_loginLobbyOk = false;
		GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
		IEnumerator connect = Connect(s_loginServerIp, s_loginServerPort);
		while (connect.MoveNext())
		{
			yield return connect.Current;
		}
		if (m_client != null)
		{
			ByteBuffer bb = new ByteBuffer();
			bb.FormatCmd_ReqLoginLobby(s_openId, (byte)s_pfId);
			Send(bb.ToBytes(), true);
		}
	}

	public void ConnectToGatewayServer()
	{
		StartCoroutine(DoConnectToGatewayServer());
	}

	IEnumerator DoConnectToGatewayServer()
	{
		m_toGateway = true;
		GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
		IEnumerator connect = Connect(m_selectedIp, m_selectedPort);
		while (connect.MoveNext())
		{
			yield return connect.Current;
		}
		if (m_client != null)
		{
			ByteBuffer bb = new ByteBuffer();
			bb.FormatCmd_ReqLogonGateway(s_openId, (byte)s_pfId);
			Send(bb.ToBytes(), true);
		}
	}

	/// <summary>
	/// Gives the selected area's address. path_ gets the area name.
	/// </summary>
	public bool GetAreaInfoById(ref string path_, ref string ip_, ref int port_)
	{
		if (!s_areaIp.ContainsKey(s_selectedAreaId))
		{
			return false;
		}
		path_ = s_areaName[s_selectedAreaId];
		ip_ = s_areaIp[s_selectedAreaId];
		port_ = s_areaPort[s_selectedAreaId];
		return true;
	}

	/// <summary>
	/// Closes the current connection and connects to ip_:port_ after the GAME_ADDRESS_MAP rewrite.
	/// On failure m_client stays null and the reconnect overlay is shown.
	/// </summary>
	IEnumerator Connect(string ip_, int port_)
	{
		Close();
		MapAddress(ref ip_, ref port_);
		Debug.Log("connect " + ip_ + ":" + port_);
		TcpClient client = new TcpClient();
		System.Threading.Tasks.Task task = client.ConnectAsync(ip_, port_);
		DateTime start = DateTime.UtcNow;
		while (!task.IsCompleted && (DateTime.UtcNow - start).TotalSeconds < CONNECT_TIMEOUT)
		{
			yield return null;
		}
		if (task.IsCompleted && !task.IsFaulted && !task.IsCanceled && client.Connected)
		{
			client.Client.Blocking = false;
			m_client = client;
			m_recvLen = 0;
		}
		else
		{
			Debug.Log("connect " + ip_ + ":" + port_ + " failed");
			client.Close();
			StopCoroutine("WaitMsgTimeout");
			GlobalRef.SetActive(ELoadingType.RECONNECT_ERR, true);
		}
	}

	/// <summary>
	/// GAME_ADDRESS_MAP: comma-separated from=to, from "host" or "host:port", to "127.0.0.1:port";
	/// host:port is matched first, then host.
	/// </summary>
	static void MapAddress(ref string ip_, ref int port_)
	{
		string map = Environment.GetEnvironmentVariable("GAME_ADDRESS_MAP");
		if (string.IsNullOrEmpty(map))
		{
			return;
		}
		string to = null;
		foreach (string key in new string[] { ip_ + ":" + port_, ip_ })
		{
			foreach (string entry in map.Split(','))
			{
				string[] kv = entry.Trim().Split('=');
				if (to == null && kv.Length == 2 && kv[0].Trim() == key)
				{
					to = kv[1].Trim();
				}
			}
		}
		if (to != null)
		{
			int n = to.LastIndexOf(':');
			ip_ = n > 0 ? to.Substring(0, n) : to;
			if (n > 0)
			{
				port_ = int.Parse(to.Substring(n + 1));
			}
		}
	}

	void Close()
	{
		if (m_client != null)
		{
			m_client.Close();
			m_client = null;
		}
	}

	/// <summary>
	/// Sends one frame. With wait_ the wait overlay is shown and WaitMsgTimeout started; the reply
	/// handlers hide it and stop the timeout.
	/// </summary>
	public void Send(byte[] pkt_, bool wait_)
	{
		m_lastPkt = pkt_;
		// The player's own data lives in the local save: LocalServer answers those requests.
		if (new LocalServer().LocalServer_Answer(pkt_))
		{
			return;
		}
		if (m_client == null)
		{
			GlobalRef.SetActive(ELoadingType.RECONNECT_ERR, true);
			return;
		}
		try
		{
			int sent = 0;
			while (sent < pkt_.Length)
			{
				sent += m_client.Client.Send(pkt_, sent, pkt_.Length - sent, SocketFlags.None);
			}
		}
		catch (SocketException e)
		{
			Debug.Log("send failed: " + e.Message);
			Close();
			GlobalRef.SetActive(ELoadingType.RECONNECT_ERR, true);
			return;
		}
		if (wait_)
		{
			GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
			StopCoroutine("WaitMsgTimeout");
			StartCoroutine("WaitMsgTimeout");
		}
	}

	public void StopMyCoroutine(string name_)
	{
		StopCoroutine(name_);
	}

	IEnumerator WaitMsgTimeout()
	{
		yield return new WaitForSeconds(WAIT_MSG_TIMEOUT);
		GlobalRef.SetActive(ELoadingType.WAIT_MSG_TIMEOUT, true);
	}

	/// <summary>
	/// The receive loop: reads what the socket has without blocking and dispatches every whole
	/// frame. A closed gateway connection shows the reconnect overlay.
	/// </summary>
	void Update()
	{
		if (m_client == null)
		{
			return;
		}
		Socket s = m_client.Client;
		bool closed = false;
		try
		{
			while (s.Available > 0 && m_recvLen < m_recvBuf.Length)
			{
				m_recvLen += s.Receive(m_recvBuf, m_recvLen, m_recvBuf.Length - m_recvLen, SocketFlags.None);
			}
			closed = s.Poll(0, SelectMode.SelectRead) && s.Available == 0;
		}
		catch (Exception)
		{
			closed = true;
		}
		while (m_recvLen >= 2)
		{
			int len = BitConverter.ToUInt16(m_recvBuf, 0);
			if (m_recvLen < 2 + len)
			{
				break;
			}
			byte category = m_recvBuf[2];
			byte[] msg = new byte[Math.Max(len - 1, 4)];
			Array.Copy(m_recvBuf, 3, msg, 0, len - 1);
			m_recvLen -= 2 + len;
			Array.Copy(m_recvBuf, 2 + len, m_recvBuf, 0, m_recvLen);
			DispatchMsg(category, msg);
		}
		if (closed)
		{
			Close();
			if (m_toGateway)
			{
				GlobalRef.SetActive(ELoadingType.RECONNECT_ERR, true);
			}
		}
	}

	//重连按钮
	void OnReconnect()
	{
		GlobalRef.SetActive(ELoadingType.RECONNECT_ERR, false);
		if (m_toGateway)
		{
			ConnectToGatewayServer();
		}
		else
		{
			StartCoroutine(ConnectToLoginServer());
		}
	}

	//重发按钮
	void OnReSend()
	{
		GlobalRef.SetActive(ELoadingType.WAIT_MSG_TIMEOUT, false);
		if (m_lastPkt != null)
		{
			Send(m_lastPkt, true);
		}
	}

	//支付成功/失败/余额不足的确定按钮
	void OnPayOk()
	{
		GlobalRef.s_successPay.SetActive(false);
		GlobalRef.s_failPay.SetActive(false);
		GlobalRef.s_noMoney.SetActive(false);
	}

	//余额不足: 去充值
	void OnGoToPay()
	{
		GlobalRef.s_noMoney.SetActive(false);
		GlobalRef.LoadSceneLevel("Shop");
	}

	//被踢下线的确定按钮
	void OnKickOk()
	{
		Close();
		Application.Quit();
	}
}
