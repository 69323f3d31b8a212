/*
 * Receives string messages and turns them into game state and UI events. Its private handlers each
 * take one string, the shape Unity's native-to-script messaging delivers by method name. Awake
 * keeps the object across scene loads so these receivers stay reachable. The handlers write into
 * LoginLogic, ShareLogic, FriendLogic or the tips box, and most then broadcast a U2U event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class ThirdCallBackManager : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(this);
    }
    void OnGetNearByPlayers(string msg)
    {
        // All backslashes are stripped before decoding, including any inside values.
        msg = msg.Replace("\\", string.Empty);
        Debug.Log("OnGetNearByPlayers:" + msg);
        Hashtable paramMap = MiniJSON.jsonDecode(msg) as Hashtable;
        if (null != paramMap)
        {
            string result = string.Empty;
            ArrayList playerInfo = null;
            string errorInfo = string.Empty;
            if (paramMap.ContainsKey("result"))
                result = paramMap["result"] as string;
            if (paramMap.ContainsKey("data"))
                playerInfo = paramMap["data"] as ArrayList;
            if (paramMap.ContainsKey("code"))
                errorInfo = paramMap["code"] as string;
            // A result of "0" parses the data list, "-1" shows the code text in an OK tips box,
            // and anything else is only logged.
            if (result == "0")
            {
                if (playerInfo != null)
                {
                    List<NearPlayerInfo> nearbyList = new List<NearPlayerInfo>();
                    for (int i = 0; i < playerInfo.Count; i++)
                    {
                        Hashtable map = playerInfo[i] as Hashtable;
                        if (null != map)
                        {
                            string _userID = string.Empty;
                            string distance = string.Empty;
                            // A missing userId is logged, but the entry is still kept with an
                            // empty ID if its distance is valid.
                            if (map.ContainsKey("userId"))
                                _userID = map["userId"] as string;
                            else
                                Debug.LogError("have not get userId");

                            if (map.ContainsKey("distance"))
                                distance = map["distance"] as string;
                            else
                                Debug.LogError("have not get distance");

                            float _distance = 0;
                            // Only entries whose distance parses to a non-negative number are
                            // kept: "12.5" and "3" stay, while "-1" or "far" are dropped.
                            if (float.TryParse(distance, out _distance) && _distance >= 0)
                            {
                                NearPlayerInfo npi = new NearPlayerInfo();
                                npi.UserID = _userID;
                                npi.Distance = _distance;
                                nearbyList.Add(npi);
                            }
                        }
                    }

                    //按照距离远近排序
                    nearbyList.Sort(delegate(NearPlayerInfo a, NearPlayerInfo b)
                    {
                        // Sorts ascending by distance without subtracting into an int, so 3 sorts
                        // before 12.5; equal distances compare as 0, and List.Sort may reorder
                        // them.
                        int _result = 0;
                        if (a.Distance - b.Distance > 0)
                        {
                            _result = 1;
                        }
                        else if (a.Distance - b.Distance < 0)
                        {
                            _result = -1;
                        }
                        return _result;
                    });
                    FriendLogic.Instance.AddNearPlayers(nearbyList);
                }
            }
            else if (result == "-1")
            {
                CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(errorInfo), null, false);
            }
            else
            {
                Debug.LogError("OnGetNearByPlayers error :" + result);
            }

        }
        else
            Debug.LogError("have not get info from third login");

        // Sent on every path, including a decode failure or an error result, not only after
        // players are added.
        EventManager.BroadcastU2UEvent("U2U_Third_NearbyPlayers");
    }

    void GetAndroidMsgDay(string day)
    {
        // Each date part arrives separately and triggers its own BirthdayChange broadcast.
        LoginLogic.loginLogic.Day = day;
        EventManager.BroadcastU2UEvent("U2U_Third_BirthdayChange");
    }

    void GetAndroidMsgMonth(string month)
    {
        LoginLogic.loginLogic.Month = month;
        EventManager.BroadcastU2UEvent("U2U_Third_BirthdayChange");
    }

    void GetAndroidMsgYear(string year)
    {
        LoginLogic.loginLogic.Year = year;
        EventManager.BroadcastU2UEvent("U2U_Third_BirthdayChange");
    }

    void OnShareSuc( string uiFlag )
    {
        ShareLogic.Instance.OnShareSuc(uiFlag);
    }

    void GetIOSBirthDay(string birth)
    {
        Debug.Log("GetIOSBirthDay:" + birth);
        if (string.IsNullOrEmpty(birth))
            return;

        // Expects "year|month|day"; for example "1995|06|12" sets Year 1995, Month 06 and Day 12,
        // then broadcasts once. Null or empty input returns without a broadcast.
        string[] strBirthday = birth.Split( '|');
        LoginLogic.loginLogic.Year = strBirthday[0];
        LoginLogic.loginLogic.Month = strBirthday[1];
        LoginLogic.loginLogic.Day = strBirthday[2];
        EventManager.BroadcastU2UEvent("U2U_Third_BirthdayChange");
    }

    #region 登出回调相关
    /// 在不能触发的情况下模拟
    public void OnMessageLogout(string msg)
    {
        // Acts only when a server connection exists. IsThirdLogouting is set before disconnecting,
        // then the account data is cleared and LogoutGame runs.
        if (LoginLogic.loginLogic.HasConnectedServer)
        {
            LoginLogic.loginLogic.IsThirdLogouting = true;
            //发送网络层，断开链接，清除session
            ClientNet.DisconnectServer();

            GameMain.maingame.m_AccountData = null;
            GameMain.maingame.LogoutGame();
        }
    }
    #endregion //登出回调相关
}
