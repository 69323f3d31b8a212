/*
 * A lazily created singleton that ties sharing to the server. It binds three protocol messages. A
 * share-state reply is rebroadcast as a local event. A successful share reply hides the share
 * panel and asks for the share state again. A server share notice opens the text share panel. The
 * type last set through EPShareType goes into share requests and state queries, and platform
 * callbacks end in a share request carrying the player's level.
 */
using System.Collections.Generic;

using Protocols;
using UnityEngine;
using System.Collections;

using System;
using ProtoBuf;


/// <summary>
/// 分享处理
/// </summary> 
public class ShareLogic : LogicModule
{
    EPlayerShareType m_EPShareType;
	 /// <summary>
    /// 供陌陌分享成功时调用
    /// </summary>
	public EPlayerShareType EPShareType
	{
		get
		{
			return m_EPShareType;
		}
		set
		{
			m_EPShareType = value;
		}
	}
    static ShareLogic s_ShareLogic;
    public static ShareLogic Instance
    {
        get
        {
            if (s_ShareLogic == null)
            {
                s_ShareLogic = new ShareLogic();
            }
            return s_ShareLogic;
        }
    }

	private readonly string TextSection = "Text"; //配置文件列名

	private Dictionary<string,List<string>> m_AllShare =new Dictionary<string, List<string>>();

    #region 协议管理
    public override void RegistLogicMsg()
    {
        AttachLogicMsgProcesser((UInt16)ProtoID.CMD_PLAYER_SHARE_Ntf, OnHandlePlayerShareNtf);
        AttachLogicMsgProcesser((UInt16)ProtoID.CMD_PLAYER_SHARE_RSP,OnHandlePlayerShareRsp);
		AttachLogicMsgProcesser((UInt16)ProtoID.CMD_PLAYER_GET_SHARETYPE_STATE_RSP,OnHandleGetShareTypeStateRsp);
    }
	private void OnHandleGetShareTypeStateRsp(Protocol netMsg)
	{
		PlayerGetShareTypeStateRsp rsp = (PlayerGetShareTypeStateRsp)netMsg.GetBody();
		// DONT_REQUIRE_LISTENER lets the broadcast pass even when no share button is listening.
		Messenger<Protocols.PlayerGetShareTypeStateRsp>.Broadcast("L2U_PlayerGetShareTypeStateRsp", rsp, MessengerMode.DONT_REQUIRE_LISTENER);
	}
    void OnHandlePlayerShareRsp(Protocol netMsg)
    {
        PlayerShareRsp rsp = (PlayerShareRsp)netMsg.GetBody();
        // The panel is hidden whatever the error code. Only code 0 re-queries the state, so reward
        // dots update.
        CommonUI.Instance.ShareControl.HideUI();

        //分享成功，请求获取分享状态信息
        if (rsp.errorCode == 0)
        {
            PlayerGetShareTypeStateReq req = new PlayerGetShareTypeStateReq();
            req.shareType = EPShareType;
            ClientNet.SendMessage(req);
            NetWaitControl.StartWaiting(ProtoID.CMD_PLAYER_GET_SHARETYPE_STATE_RSP);
        }
    }

    /// <summary>
    /// 处理分享触发信息
    /// </summary>
    void OnHandlePlayerShareNtf(Protocol netMsg)
    {
        PlayerShareNtf ntf = (PlayerShareNtf)netMsg.GetBody();
        //被GAME服弹出的分享界面
		CommonUI.Instance.ShareControl.OnHandlePlayerShareNtf(ntf.showData);

    }
    #endregion

    /// <summary>
    /// 供游戏中调用（打赏）
    /// </summary>    
    public void OnShareSuc(string uiFlag)
    {
        Protocols.PlayerShareReq req = new PlayerShareReq();
        req.shareType = EPShareType;
        req.Level = GamePlayer.MainPlayer.PlayerAttr.AttrData.Level;
        ClientNet.SendMessage(req);
    }

    /// <summary>
    /// 被邀请者成功进行反馈回调(陌陌)
    /// </summary>
    public void OnInviteSuccess(string level)
    {
        Debug.Log("====OnInviteSuccess:" + level);
       
        Protocols.PlayerShareReq req=new PlayerShareReq() ;

		// Invite feedback always reports the World share type. The level must be a decimal integer
		// string, or int.Parse throws.
		req.shareType = EPlayerShareType.World;
        req.Level = int.Parse(level);       
        ClientNet.SendMessage(req);
    }

    /// <summary>
    /// 分享返回值
    /// </summary>
    public void OnGetShareResultCallBack(string str)
    {
		Debug.LogError("收到陌陌回调");
		// Both panels' platform buttons are re-enabled first. ShareTextControl disables its button
		// when a share starts.
		CommonUI.Instance.ShareControl.m_SharePhotoCtrl.m_MOMOBtn.interactable = true;
		CommonUI.Instance.ShareControl.m_ShareTextCtrl.m_MOMOBtn.interactable = true;
        object result = MiniJSON.jsonDecode(str);
        Hashtable infoTable = null;
        if( result is Hashtable ){
            infoTable = result as Hashtable;
        }

        // The callback string is decoded as JSON. A result of "0" shows the success toast and
        // sends the share request. A result of "3" shows the errorInfo text if present. A result
        // not readable as an integer string is treated as success. A missing result key or
        // non-object JSON only logs an error.
        if( infoTable != null && infoTable.ContainsKey( "result" ) )
        {
            int code;
            if( int.TryParse( infoTable["result"] as string, out code ) )
            {
                if( code == 0 ){
					PCommonLogic.ShowToast("Delivered successfully");
					Protocols.PlayerShareReq req = new PlayerShareReq();
					req.shareType = EPShareType;
					req.Level = GamePlayer.MainPlayer.PlayerAttr.AttrData.Level;
					ClientNet.SendMessage(req);
					
                }else{
					if(infoTable.ContainsKey("errorInfo")){
						var err = infoTable["errorInfo"] as string;
						PCommonLogic.ShowToast( err );
					}
                }
            }
            else
			{
				PCommonLogic.ShowToast("Delivered successfully");
				Protocols.PlayerShareReq req = new PlayerShareReq();
				req.shareType = EPShareType;
				req.Level = GamePlayer.MainPlayer.PlayerAttr.AttrData.Level;
				ClientNet.SendMessage(req);
            }            
        }else{
            Debug.LogError("ParseErrorInfo : string parse error");
        }
    }
   
    /// <summary>
    /// 分享图片到微博
    /// </summary>
    public void SharePhoto(string filePath, string shareContent, string platform,EPlayerShareType shareuiFlag)
    {
        if (string.IsNullOrEmpty(filePath))
        {
            Debug.LogWarning("Share other photo path is null.Please check it.");
            return;
        }

        // Any platform string other than that enum value's name goes to the native share call,
        // with the share type's name as the flag.
        if (platform != SharePlatform.MOMO.ToString()) 
        {
            PShareLogic.Share2MicroBlog(filePath, shareContent, platform, shareuiFlag.ToString());
        }
    }
    /// <summary>
    /// 分享文字到微博
    /// </summary>
    public void ShareText(string filePath, string shareContent, string platform)
    {
        if (string.IsNullOrEmpty(shareContent))
        {
            Debug.LogWarning("Share Content is null.Please check it.");
            return;
        }
        // Text shares pass "0" as the share flag. Empty content returns earlier with a warning.
        PShareLogic.Share2MicroBlog(filePath, shareContent, platform, "0");
    }
}
