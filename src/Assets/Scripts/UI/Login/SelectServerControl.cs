/*
 * Builds and shows the server picker. On each prepare it merges servers parsed from the version
 * server's JSON with SystemSetting.ServerList, sorts them with ServerInfo.CompareTo, and
 * preselects the last used server, or the first in sorted order. Opening the list fills pooled
 * ServerItem rows plus two shortcut rows for the last two servers. Picking a row calls back into
 * SelectServer, which records the choice and returns every row to the pool. OnEnterGame connects
 * to the chosen server's IP and port and shifts the recent-server history kept in PlayerSetting.
 * It also shows a loading object that the L2U_Login_HandleLoadingGameObject event can hide again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SelectServerControl : UIWindow
{
	[SerializeField]
	private Text m_TxtSelectedServer;
	[SerializeField]
	private Transform m_ServerItemParent;
	[SerializeField]
	private GameObject m_PreServerItem;
	[SerializeField]
	private GameObject m_Content;
	[SerializeField]
	private GameObject[] m_Btns;
	[SerializeField]
	private ServerItem m_LastServerFirst;
	[SerializeField]
	private ServerItem m_LastServerSecond;
	[SerializeField]
	private GameObject m_ShowLoginBoxButton;
	[SerializeField]
	private Text m_VersionCodeText;
	[SerializeField]
	private GameObject m_LoadingGO;

	/// <summary>
	/// Ids of the two most recently entered servers. -1 means no entry, and the second is never
	/// left equal to the first.
	/// </summary>
	private int m_LastServerIdFirst;
	private int m_LastServerIdSecond;
	/// <summary>
	/// Server shown as selected, set in PrepareToShow and SelectServer; OnEnterGame refuses to
	/// connect while it is null.
	/// </summary>
	private ServerInfo m_CurSelectServerInfo;
	private List<ServerInfo> m_ServerInfoList = new List<ServerInfo>();
	/// <summary>
	/// Rows currently shown. OnHideServerList moves them into m_ServerItemPool, and ShowServerList
	/// takes rows from the pool before instantiating new ones.
	/// </summary>
	private List<ServerItem> m_ServerItemList = new List<ServerItem>();
	private List<ServerItem> m_ServerItemPool = new List<ServerItem>();


	protected override void PrepareToShow(object uiData)
	{
		OnHandleLoadingGameObject(false);

		m_Content.SetActive(false);
		m_VersionCodeText.text = string.Empty;
		// The list is rebuilt on every show, so servers from an earlier show do not pile up.
		m_ServerInfoList.Clear();

		if (PCommonLogic.PlatformID == Protocols.EPID.Internal)
		{
			// ShowSelectSeverBtns always hides m_ShowLoginBoxButton, so it must run before the
			// platform check below that may show that button again.
			ShowSelectSeverBtns(true);
		}
		else
		{
			ShowSelectSeverBtns(false);
			if (PCommonLogic.PlatformID == Protocols.EPID.Y2 || PCommonLogic.PlatformID == Protocols.EPID.NORTHAMERICA)
			{
				m_ShowLoginBoxButton.SetActive(true);
			}
		}

		// Parsed servers are added before SystemSetting.ServerList, and the sort afterwards orders
		// both groups together.
		AddServerList();
		m_ServerInfoList.AddRange(SystemSetting.ServerList);
		m_ServerInfoList.Sort();

		m_LastServerIdFirst = PlayerSetting.LastServerIdFirst;
		m_LastServerIdSecond = PlayerSetting.LastServerIdSecond;
		// Stored history may hold the same id twice; clearing the second keeps the two shortcut
		// rows from showing one server.
		if (m_LastServerIdFirst == m_LastServerIdSecond)
		{
			m_LastServerIdSecond = -1;
		}

		if (m_ServerInfoList.Count > 0)
		{
			// A last-used id not in the list falls back to the first sorted server, which is a
			// recommended one whenever any exists.
			ServerInfo showServer = m_ServerInfoList.Find(s => { return s.m_ServerId == m_LastServerIdFirst; });
			if (showServer == null)
			{
				showServer = m_ServerInfoList[0];
			}

			m_TxtSelectedServer.text = showServer.m_ServerName;
			m_CurSelectServerInfo = showServer;
		}
		else
		{
			Debug.LogError("no server");
		}
	}

	protected override void ReadyToShow(object uiData)
	{
		EventManager.AddU2UEventListener<bool>("U2U_Third_ShowSelectServerBtns", ShowSelectSeverBtns);
		EventManager.AddL2UEventListener<bool>("L2U_Login_HandleLoadingGameObject", OnHandleLoadingGameObject);
	}

	protected override void AlreadyHide()
	{
		EventManager.RemoveU2UEventListener<bool>("U2U_Third_ShowSelectServerBtns", ShowSelectSeverBtns);
		EventManager.RemoveL2UEventListener<bool>("L2U_Login_HandleLoadingGameObject", OnHandleLoadingGameObject);
	}

	private void OnHandleLoadingGameObject(bool isShow)
	{
		m_LoadingGO.gameObject.SetActive(isShow);
	}

	/// <summary>
	/// Parses the JSON text from PLoginLogic into ServerInfo entries appended to m_ServerInfoList;
	/// a result that is not an object adds nothing.
	/// </summary>
	private void AddServerList()
	{
		string serverListJson = PLoginLogic.GetServerInfo();
		Debug.Log("Login:serverlist from versionServer:" + serverListJson);
		Hashtable responseInfo = MiniJSON.jsonDecode(serverListJson) as Hashtable;
		if (responseInfo != null)
		{
			//get versioncode
			string versionCode = string.Empty;
			ArrayList serverData = null;
			if (responseInfo.ContainsKey("versioncode"))
			{
				versionCode = responseInfo["versioncode"] as string;
			}
			// A present key whose value is not a string leaves versionCode null and the label
			// empty, while a missing key shows "version:" with nothing after it.
			if (versionCode != null)
			{
				m_VersionCodeText.text = "version:" + versionCode;
			}

			if (responseInfo.ContainsKey("servers"))
			{
				serverData = responseInfo["servers"] as ArrayList;
			}
			if (serverData != null)
			{
				// Counts only entries that are objects, starting at 1, and becomes m_GetIndex, the
				// last tie-breaker in CompareTo.
				int getIndex = 0;
				for (int i = 0; i < serverData.Count; i++)
				{
					Hashtable tempHT = serverData[i] as Hashtable;
					if (tempHT != null)
					{
						getIndex++;

						// Defaults for missing keys. A present value that is not a string becomes
						// null and fails TryParse, so the numeric field keeps its ServerInfo
						// default of 0.
						string stateStr = "0";
						string idStr = "0";
						string strDes = string.Empty;
						string recommendStr = "0";
						string ipStr = "127.0.0.1";
						string name = string.Empty;
						string sectionId = string.Empty;
						string serverId = string.Empty;
						if (tempHT.ContainsKey("state"))
						{
							stateStr = tempHT["state"] as string;
						}
						if (tempHT.ContainsKey("id"))
						{
							idStr = tempHT["id"] as string;
						}
						if (tempHT.ContainsKey("str"))
						{
							strDes = tempHT["str"] as string;
						}
						if (tempHT.ContainsKey("section"))
						{
							// The "section" key feeds m_ServerRecommend; a value of 1 marks a
							// recommended server.
							recommendStr = tempHT["section"] as string;
						}
						if (tempHT.ContainsKey("ip"))
						{
							ipStr = tempHT["ip"] as string;
						}
						if (tempHT.ContainsKey("name"))
						{
							name = tempHT["name"] as string;
						}
						if (tempHT.ContainsKey("sectionid"))
						{
							sectionId = tempHT["sectionid"] as string;
						}
						else
						{
							// A missing sectionid or serverid is only logged. The entry is still
							// added, with an empty section id and m_ServerId 0.
							Debug.LogError("ServerInfo from urlxml need the key: sectionid     serverName:" + name);
						}

						if (tempHT.ContainsKey("serverid"))
						{
							serverId = tempHT["serverid"] as string;
						}
						else
						{
							Debug.LogError("ServerInfo from urlxml need the key: serverid     serverName:" + name);
						}

						ServerInfo info = new ServerInfo();
						int val = 0;
						if (int.TryParse(stateStr, out val))
						{
							info.m_ServerState = val;
						}
						if (int.TryParse(idStr, out val))
						{
							info.m_ServerSortedId = val;
						}
						info.m_ServerDes = strDes;
						info.m_ServerIp = ipStr;
						info.m_ServerName = name;
						// No port key is read from the JSON; every parsed server uses
						// SystemSetting.GatePort.
						info.m_ServerPort = SystemSetting.GatePort;

						info.m_StrServerMMId = sectionId;
						info.m_GetIndex = getIndex;
						if (int.TryParse(recommendStr, out val))
						{
							info.m_ServerRecommend = val;
						}
                        if (int.TryParse(serverId, out val))
                        {
                            info.m_ServerId = val;
                        }

						m_ServerInfoList.Add(info);
					}
				}
			}
		}
	}

	/// <summary>
	/// 显示或者隐藏 四个按钮
	/// </summary>
	/// <param name="isShow"></param>
	private void ShowSelectSeverBtns(bool isShow)
	{
		// Shows or hides every button in m_Btns. Hiding also closes the list panel, and the
		// login-box button is hidden in both cases.
		for (int i = 0; i < m_Btns.Length; i++)
		{
			m_Btns[i].SetActive(isShow);
		}
		if (!isShow)
		{
			m_Content.SetActive(false);
		}

		m_ShowLoginBoxButton.SetActive(false);
	}

	private void ShowServerList()
	{
		// A last-used server that is not in the list resets its id to -1 and hides its shortcut
		// row. RefreshData re-activates a row that was hidden on an earlier show.
		ServerInfo info = m_ServerInfoList.Find(ServerInfo => { return ServerInfo.m_ServerId == m_LastServerIdFirst; });
		if (info != null)
		{
			m_LastServerFirst.RefreshData(info);
		}
		else
		{
			m_LastServerIdFirst = -1;
			m_LastServerFirst.gameObject.SetActive(false);
		}

		info = m_ServerInfoList.Find(ServerInfo => { return ServerInfo.m_ServerId == m_LastServerIdSecond; });
		if (info != null)
		{
			m_LastServerSecond.RefreshData(info);
		}
		else
		{
			m_LastServerIdSecond = -1;
			m_LastServerSecond.gameObject.SetActive(false);
		}

		// One row per server, in sorted order; rows stay in m_ServerItemList until
		// OnHideServerList returns them.
		for (int i = 0; i < m_ServerInfoList.Count; i++)
		{
			ServerInfo info1 = m_ServerInfoList[i];
			ServerItem item = null;
			if (m_ServerItemPool.Count > 0)
			{
				item = m_ServerItemPool[0];
				m_ServerItemPool.RemoveAt(0);
			}
			else
			{
				// New rows are parented and reset by InitTemplate, which also gives them this
				// control for the click callback.
				item = (Instantiate(m_PreServerItem) as GameObject).GetComponent<ServerItem>();
				item.InitTemplate(m_ServerItemParent, this);
			}

			item.RefreshData(info1);
			m_ServerItemList.Add(item);
		}

		m_Content.SetActive(true);
	}

	public void OnShowServerList()
	{
		ShowServerList();
	}

	public void SelectServer(ServerItem serverItem)
	{
		// A row cleared by ClearData has no ServerInfo, so the current selection is kept and the
		// list is only closed.
		if (serverItem != null && serverItem.m_ServerInfo != null)
		{
			m_CurSelectServerInfo = serverItem.m_ServerInfo;
			m_TxtSelectedServer.text = serverItem.m_ServerInfo.m_ServerName;
		}

		OnHideServerList();
	}

	public void OnHideServerList()
	{
		// Rows are cleared and deactivated before pooling, so a pooled row holds no stale
		// ServerInfo.
		while (m_ServerItemList.Count > 0)
		{
			ServerItem schItem = m_ServerItemList[0];
			schItem.ClearData();
			schItem.gameObject.SetActive(false);
			m_ServerItemPool.Add(schItem);
			m_ServerItemList.RemoveAt(0);
		}
		m_Content.SetActive(false);
	}

	public void OnEnterGame()
	{
		if (m_CurSelectServerInfo != null)
		{
			Debug.Log(m_CurSelectServerInfo.m_ServerIp + "  :  " + m_CurSelectServerInfo.m_ServerPort);
			ClientNet.ConnectServer(m_CurSelectServerInfo.m_ServerIp, m_CurSelectServerInfo.m_ServerPort);
			// History is updated when connecting starts, without waiting for any result of the
			// connection.
			SaveServerId(m_CurSelectServerInfo.m_ServerId);
			OnHandleLoadingGameObject(true);
		}
		else
		{
			Debug.LogError("have not a default server");
		}
	}

	private void SaveServerId(int serverId)
	{
		// An id not in the list falls back to the first server for the zone name and ServerId,
		// though the history below still stores the given id.
		ServerInfo si = m_ServerInfoList.Find(ServerInfo => { return ServerInfo.m_ServerId == serverId; });
		if (si == null)
		{
			si = m_ServerInfoList[0];
		}
		LoginLogic.loginLogic.ZoneName = si.m_ServerName;
		LoginLogic.loginLogic.ServerId = si.m_StrServerMMId;

		// Shifts the history. Example: with first 5 and second 3, entering 7 gives first 7 and
		// second 5. Entering 5 again while first is 5 gives first 5 and second -1.
		m_LastServerIdSecond = m_LastServerIdFirst;
		m_LastServerIdFirst = serverId;
		if (m_LastServerIdFirst == m_LastServerIdSecond)
		{
			m_LastServerIdSecond = -1;
		}

		PlayerSetting.LastServerIdFirst = m_LastServerIdFirst;
		PlayerSetting.LastServerIdSecond = m_LastServerIdSecond;
	}

	public void ShowLoginBox()
	{
		// Only Y2 and NORTHAMERICA send the platform login message; these are the same platforms
		// for which PrepareToShow shows this button.
		if (PCommonLogic.PlatformID == Protocols.EPID.Y2 || PCommonLogic.PlatformID == Protocols.EPID.NORTHAMERICA)
		{ // 登录账户
			PCommonLogic.SendLoginMessage();
		}
	}
}
