/*
 * Drives the client from a successful account login into the world scene, as a lazily created
 * singleton whose handlers are wired up in RegistLogicMsg. A good login response stores server
 * time, zone and picture host, then either asks to select the existing role or opens the
 * create-role window. The role-login notification copies server settings, buffs and attributes,
 * then starts the OnLoadWorld coroutine on the main game object. It also reports the role to the
 * platform and sends the follow-up data requests. OnLoadWorld preloads assets, creates the main
 * player if absent, swaps the UI for the world scene and finally sets InitMainGame. Account,
 * password, birth date and MM user data persist between calls until ClearLogicData resets them.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using System.Collections.Generic;
using Protocols;
using StaticData;

public class LoginLogic : LogicModule
{
    /// <summary>
    /// Backing field for loginLogic; the getter creates the instance on its first read and returns
    /// the same one afterwards.
    /// </summary>
    private static LoginLogic s_LoginLogic = null;
    /// <summary>
    /// Set to true by OnLoadWorld once PrepareModelResource finishes, so later world loads skip the
    /// model preload.
    /// </summary>
    private bool isResPrepared = false;
    public bool HasConnectedServer = false;
    public bool IsUIResPrepared = false;
    public bool IsThirdLogouting = false;
    /// <summary>
    /// Set to true when a user-login response fails on a non-Internal platform, just before the
    /// connection is dropped.
    /// </summary>
    public bool IsEnterServerFailed = false;
    /// <summary>
    /// Set to true as the last step of OnLoadWorld, after the world UI is shown and the follow-up
    /// requests are sent.
    /// </summary>
    public bool InitMainGame = false;
    /// <summary>
    /// Read by the role-login notification to send one extra "createRole" report, then cleared so
    /// it is sent only once.
    /// </summary>
    public bool IsNewRoleCreated = false;

    /// <summary>
    /// When false and the MM user type is NormalUser, UploadHeadPhoto uploads the local face
    /// picture named by m_HeadPicName.
    /// </summary>
    public bool IsUseDefaultHeadImg = true;

    StaticDataStorage m_LocationData;
    PPhoneInfo m_PhoneInfo;

    public static LoginLogic loginLogic
    {
        get
        {
            if (s_LoginLogic == null)
            {
                s_LoginLogic = new LoginLogic();
            }
            return s_LoginLogic;
        }
    }

    public bool IsResPrepared
    {
        get{ return isResPrepared; }
        set{ isResPrepared = value; }
    }
    #region private

    private string strAccount  = string.Empty;
    private string strPwd      = string.Empty;
    /// <summary>
    /// Filled in place by OnGetMMUserInfo; ClearLogicData swaps in a fresh instance.
    /// </summary>
    private MMSelfInfo mmUseData=new MMSelfInfo();

    /// <summary>
    /// Default birth date strings; ClearLogicData restores exactly these values.
    /// </summary>
    private string year = "1991";
    private string month = "01";
    private string day = "01";

    /// <summary>
    /// Loaders PrepareEffectTexture adds to on each call and then waits on until every one reports
    /// AssetReady.
    /// </summary>
    private List<TextureLoader> m_AllyTexLoaders = new List<TextureLoader>();

    /// <summary>
    /// Base name of the local face picture; UploadHeadPhoto builds the file path as this name + "_"
    /// + Big + the photo extension.
    /// </summary>
    public string m_HeadPicName = string.Empty;
    #endregion

    #region public
    public string StrAccount
    {
        get {return strAccount;}
        set {strAccount = value;}
    }

    public string StrPwd
    {
        get {return strPwd;}
        set {strPwd = value;}
    }

    public MMSelfInfo MMUseData
    {
        get { return mmUseData; }
    }

    public string Year
    {
        get { return year; } set { year = value; }
    }

    public string Month
    {
        get { return month; } set { month = value; }
    }

    public string Day
    {
        get { return day; } set { day = value; }
    }

    public string ZoneName { get; set; }

    public string ServerId { get; set; }
    
    public string ServerZoneId { get; set; }

    public string PictureServerHostUrl { get; set; }

    public PPhoneInfo PhoneInfo
    {
        get
        {
            // Fetched from the platform only when the platform is not Internal, so on Internal
            // this stays null; once fetched the value is cached.
            if (m_PhoneInfo == null && PCommonLogic.PlatformID != Protocols.EPID.Internal)
            {
                m_PhoneInfo = PLoginLogic.GetPhoneInfo();
            }
            return m_PhoneInfo;
        }
    }
    #endregion
    /// <summary>
    /// Replaced as a whole by each expand-error-code notification.
    /// </summary>
    public Dictionary<string, string> m_ErrorCodeDic = new Dictionary<string, string>();
    /// <summary>
    /// Binds each protocol ID to its handler; the select-role request later waits on
    /// CMD_LOGIN_ROLE_LOGIN_NTF, whose handler is bound here.
    /// </summary>
    public override void RegistLogicMsg()
	{
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_LOGIN_ROLE_LOGIN_NTF, OnHandleGetLoginInfoNtf);

        AttachLogicMsgProcesser((ushort)ProtoID.CMD_LOGIN_USERLOGIN_RSP, OnHandleLoginRSP);

        AttachLogicMsgProcesser((ushort)ProtoID.CMD_LOGIN_CREATE_ACCOUNT_RSP, OnHandleCreateAccountRsp);

        AttachLogicMsgProcesser((ushort)ProtoID.CMD_PLAYER_EXPAND_ERRORCODE_NTF, OnHandleExpandErrorcodeNtf);

        AttachLogicMsgProcesser((ushort)ProtoID.CMD_PLAYER_EXPAND_STATIC_DATA_NTF, OnHnandleExpandStaticDataNtf);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_LOGIN_SELECT_ROLE_RSP, OnHandleSelectRoleRsp);
	}

    private void OnHandleSelectRoleRsp(Protocol netMsg)
    {
        // The heartbeat starts whatever the result; on success the flow continues in the
        // role-login notification, and on error only a tip is shown.
        ClientHeartManager.Instance.Init(true, SystemSetting.HeartRate);
        SelectRoleRsp rsp = netMsg.GetBody() as SelectRoleRsp;
        if(rsp.errorCode != (ushort)Protocols.Error.ErrorID.Success)
        {
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent(((Protocols.Error.ErrorID)rsp.errorCode).ToString()), string.Empty));
        }
    }

    private void OnHnandleExpandStaticDataNtf(Protocol protocol)
    {
        PlayerExpandStaticDataNtf ntf = protocol.GetBody() as PlayerExpandStaticDataNtf;
        // Types are registered before the data is deserialized; names Type.GetType cannot resolve
        // are skipped without notice.
        foreach (string it in ntf.listType)
        {
            Type type = Type.GetType(it);
            if (type != null)
            {
                DynamicTypeMap.Instance.AddType(type);
            }
        }
        // Any exception from deserializing or applying the table is logged and not rethrown.
        try
        {
            Dictionary<string, Dictionary<int, object>> dicTable = StaticData.ProtoDataLoader.Deserialize(ntf.data);
            // A null or empty table skips the update, leaving the static data as it was.
            if (dicTable != null && dicTable.Count > 0)
            {
                int nRowCount = StaticDataVisitor.Instance.UpdateExpandData(dicTable);
                Debug.Log("[OnHnandleExpandStaticDataNtf] changeRowCount = " + nRowCount);
            }
        }
        catch (Exception ex)
        {
            Debug.LogError("[OnHnandleExpandStaticDataNtf] Exception : " + ex.Message);
        }
    }

    void OnHandleExpandErrorcodeNtf(Protocol netMsg)
    {
        PlayerExpandErrorCodeNtf rsp = netMsg.GetBody() as PlayerExpandErrorCodeNtf;
        if (rsp.dic_ErrorCode != null)
        {
            // Cleared first so the table holds only the latest notification's codes; when
            // dic_ErrorCode is null the previous table is kept.
            m_ErrorCodeDic.Clear();
            foreach (var item in rsp.dic_ErrorCode)
            {
                m_ErrorCodeDic.Add(item.Key, item.Value);
            }
        }
        else
        {
            Debug.Log("PlayerExpandErrorCodeNtf  info is null");
        }
    }

    #region ReqLogin

    //处理登陆返回
    void OnHandleLoginRSP(Protocol protocol)
    {
        UserLoginRsp rsp = protocol.GetBody() as UserLoginRsp;

        // Only a successful login records server state and saves credentials; failure goes to the
        // else branch below.
        if (rsp.errorCode == (ushort)Protocols.Error.ErrorID.Success)
        {
            // Tells the platform SDK which server was entered, using the ServerId chosen before
            // login.
            if(PCommonLogic.PlatformID != Protocols.EPID.Internal)
                PCommonLogic.CallPlatformMethod("setGameServer", LoginLogic.loginLogic.ServerId);
            ServerTime.Instance.ResetServerTime(rsp.serverTime);
            // openSkinColour is a numeric flag; only the value 1 turns skin colour on.
            ServerSetting.IsOpenSkinColor = rsp.openSkinColour == 1 ? true : false;
            ServerZoneId = rsp.zoneID.ToString();
            PictureServerHostUrl = rsp.pictureServerHostUrl;
            // Credentials are persisted only after the server accepts them.
            _RemeberRealAcc();

            ItemBagLogic.Instance.InitDefaultEquip(rsp.dictMaleDefaultCloth, rsp.dictFemaleDefaultCloth);

            // A positive roleID means the account already has a role, so it is selected and the
            // client waits for the role-login notification; 0 opens the create-role window.
            if (rsp.roleID > 0)
            {
                SelectRoleReq req = new SelectRoleReq();
                req.roleID = rsp.roleID;
                req.os = PCommonLogic.CurDeviceOS;
                ClientNet.SendMessage(req);
                NetWaitControl.StartWaiting(new ProtoID[] { ProtoID.CMD_LOGIN_ROLE_LOGIN_NTF });
            }
            else
            {
                // 打开新角色创装页面
                UIManager.ShowUISync(EWndID.UI_CreateRole, null, new EWndID[] { EWndID.UI_SelectServer, EWndID.UI_Login });
            }
        }
        else
        {
            // On failure the UI is told, the error tip shown and the loading indicator hidden
            // before any disconnect.
            EventManager.BroadcastL2UEvent("L2U_Login_UserLoginFailed");
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent(((Protocols.Error.ErrorID)rsp.errorCode).ToString()), string.Empty));
            EventManager.BroadcastL2UEvent<bool>("L2U_Login_HandleLoadingGameObject", false);
            // 如果登录失败，断开连接服
            if (PCommonLogic.PlatformID != Protocols.EPID.Internal)
            {
                // Only non-Internal platforms drop the connection and mark the failed entry.
                loginLogic.IsEnterServerFailed = true;
                ClientNet.DisconnectServer();
            }
        }
    }

    public void AfterNoviceTeach()
    {
        // Reloads the world from the existing main player's attributes; passing true makes
        // OnLoadWorld release novice-teach resources, and MainPlayer must already exist.
        GameMain.maingame.StartCoroutine(OnLoadWorld(GamePlayer.MainPlayer.PlayerAttr.AttrData, true));
    }
    
    /// <summary>
    /// 处理登陆返回信息
    /// </summary>
    void OnHandleGetLoginInfoNtf(Protocol protocol)
    {
        RoleLoginNtf ntf = protocol.GetBody() as RoleLoginNtf;
        // The loading indicator is hidden before the error code is checked, so it closes on both
        // paths.
        EventManager.BroadcastL2UEvent<bool>("L2U_Login_HandleLoadingGameObject", false);
        if (ntf.errorCode == (ushort)Protocols.Error.ErrorID.Success)
        {
            UIManager.HideUI(EWndID.UI_SelectServer);

            // Each info entry is cast with as, so a missing cast result is null and that block is
            // skipped.
            SystemSettingNtf systemSetting = ntf.infos[EPlayerInfoType.SystemSetting]
                as SystemSettingNtf;
            if (systemSetting != null)
            {
                ServerSetting.ItemSetting = systemSetting.itemSetting;
                ServerSetting.ChatSetting = systemSetting.chatSetting;
                ServerSetting.CoupleSetting = systemSetting.coupleSetting;
                ServerSetting.SceneSetting = systemSetting.sceneSetting;
                ServerSetting.WishSetting = systemSetting.wishSetting;
                ServerSetting.VipItemSetting = systemSetting.vipItemSetting;
                // Only SwitchSetting falls back to a new instance when absent; the other settings
                // are copied as received, nulls included.
                ServerSetting.SwitchSetting = systemSetting.switchSetting ?? new SwitchSetting();
                ServerSetting.LoadADSetting = systemSetting.loadingAD;
            }

            PlayerBuffNtf buffInfo = ntf.infos[EPlayerInfoType.Buff] as PlayerBuffNtf;
            if (buffInfo != null)
            {
                BuffLogic.Instance.DictBuffs = buffInfo.m_dictBuffs;
            }

            PlayerAttrClientNtf attrInfo =
                ntf.infos[EPlayerInfoType.Attr] as PlayerAttrClientNtf;

            // All later steps, including the world load, depend on attribute info; without it
            // nothing beyond settings and buffs is applied.
            if (attrInfo != null)
            {
                attrInfo.Decode();
                PlayerAttrData data = new PlayerAttrData();
                data.Merge(attrInfo.AttrsDict);
                data.SetRoleId(ntf.roleId);

                BuglyAgent.SetUserId(ntf.roleId.ToString());

                // StartCoroutine runs OnLoadWorld until its first yield right away, so the loading
                // screen shows before the reports and requests below go out.
                GameMain.maingame.StartCoroutine(OnLoadWorld(data, false));

                if (loginLogic.IsNewRoleCreated)
                {
                    // A new role is reported at level 1 as "createRole" before the usual
                    // "enterServer" report.
                    SendThirdLoginInfo(data.RoleId, data.Name, 1, "createRole", data.CreateTimeStamp);
                    loginLogic.IsNewRoleCreated = false;
                }
                SendThirdLoginInfo(data.RoleId, data.Name, data.Level, "enterServer", data.CreateTimeStamp);
                RequestItemBagData();
                RequestFriendData();
                RequestMallData();
                RequsetSignInStateData();
                RequsetVipFairyData();
                RequestMMVipReward();
                RequestActivityCenterData();
                // UploadHeadPhoto waits for the main player that OnLoadWorld creates before
                // raising its face-image event.
                GameMain.maingame.StartCoroutine(UploadHeadPhoto(data));
            }
        }
        else
        {
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent(((Protocols.Error.ErrorID)ntf.errorCode).ToString()), string.Empty));
        }
    }

    /// <summary>
    /// 等待所有资源准备好后进入主城
    /// 如果资源未准备好，就操蛋了
    /// </summary>
    IEnumerator OnLoadWorld(PlayerAttrData data, bool afterNoviceTeach)
    {
        
        // Steps run in a fixed order: effect textures, model resources once, player creation, UI
        // teardown, scene load, world UI, then music and loading-screen close.
        SceneLoadingControl.ShowLoading(true);
        // 进入主城场景时，关闭主菜单音乐
        BgMusicManager.Instance.PauseCurMusic();
        // Marks the player as being in the world before any loading starts.
        GlobalDefine.s_CurPlayerLocation = EPlayerLocation.WORLD;

        // 准备模型资源
        IEnumerator itor = null;
        
        itor = PrepareEffectTexture();
        while (itor.MoveNext())
        {
            yield return null;
        }
        
        // Model resources are loaded once per flag value; IsResPrepared is only set after every
        // step of PrepareModelResource finishes.
        if (!loginLogic.IsResPrepared)
        {
            itor = PrepareModelResource();
           while (itor.MoveNext())
            {
                yield return null;
            }

            loginLogic.IsResPrepared = true;
        }

        // When the main player already exists, as in AfterNoviceTeach, data is not used to create
        // a new one.
        if (GamePlayer.MainPlayer == null)
        {
            GamePlayer player = GamePlayer.CreateMainPlayerLogic(data);
            itor = player.CreatePlayerPhysic(EGameLayer.Player);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }

        CommonUI.Instance.CommonGuide.Free();

        // 销毁所有界面
        UIManager.DestroyAllUI();

        // Novice-teach resources are released only on the path started by AfterNoviceTeach.
        if (afterNoviceTeach)
        {
            NoviceTeachLogic.Instance.ReleaseRes();
        }

        // 打开3D主城场景
        itor = SceneLoader.LoadStageScene("NewWorldMap");
        while (itor.MoveNext())
        {
            yield return null;
        }

        // The scene object may lack a WorldScene component; in that case the building refresh is
        // skipped.
        WorldScene scene = MSceneBehaviour.Current.GetComponent<WorldScene>();
        if (scene != null)
        {
            scene.ReFreshBuildingStaus();
        }

        // 打开主城场景界面
        itor = UIManager.ShowUIAsync(EWndID.UI_World);

        while (itor.MoveNext())
        {
            yield return null;
        }

        // World music starts only after the world UI has finished opening.
        BgMusicManager.Instance.PlayBgMusic(EBgMusicType.World);

        SceneLoadingControl.ShowLoading(false);

        RequestOwnWishData();
        // A CoupleId of 0 means no couple, so no couple refresh is requested.
        if (data.CoupleId != 0)
        {
            CoupleLogic.Instance.RefreshMyCoupleInfo();
        }
        // MainPlayer is set by this point, either from before or from the creation branch above.
        CommonUI.Instance.CommonRecord.BeginRecord(GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId.ToString());
        loginLogic.InitMainGame = true;

    }

    /// <summary>
    /// 预加载特效贴图
    /// </summary>
    IEnumerator PrepareEffectTexture()
    {
        // Lists *.tex files under the app directory and loads each by its path relative to the app
        // directory; for example "C:\app\deco\a.tex" becomes "C:/app/deco/a.tex", then "a.tex",
        // then s_DecorateMidDir + "/a.tex".
        string strAllyTexMidDir = GlobalDefine.AppDir + GlobalDefine.s_DecorateMidDir;
        if (Directory.Exists(strAllyTexMidDir))
        {
            foreach (string filePath in Directory.GetFiles(strAllyTexMidDir, "*.tex"))
            {
                string strTexturePath = filePath.Replace("\\", "/");
                string strTextureFile = strTexturePath.Substring(strTexturePath.LastIndexOf('/') + 1);
                string strAllyMidPath = GlobalDefine.s_DecorateMidDir + "/" + strTextureFile;

                m_AllyTexLoaders.Add(TextureLoader.LoadTexture(strAllyMidPath));
            }
        }

        // Waits on the loaders one by one in list order, including any added by earlier calls.
        for (int i = 0; i < m_AllyTexLoaders.Count; i++)
        {
            while (!m_AllyTexLoaders[i].AssetReady)
            {
                yield return null;
            }
        }
    }

    /// <summary>
    /// 准备模型数据
    /// 如果资源未准备好，就操蛋了
    /// </summary>
    public IEnumerator PrepareModelResource()
    {
        // Each asset is waited on before the next starts: default skin, bones, the stand
        // animation, then the "biaoqing" atlas.
        IEnumerator itor = null;

        SkinLoader skinLoader = SkinLoader.LoadDefaultSkin();
        // 等待默认贴图更新
        while (!skinLoader.AssetReady)
        {
            yield return null;
        }

        BoneLoader boneLoader = BoneLoader.LoadBone();
        // 等待骨骼数据更新
        while (!boneLoader.AssetReady)
        {
            yield return null;
        }

        // 等待待机动作更新
        itor = AnimationLoader.LoadStandAni();
        while (itor.MoveNext())
        {
            yield return null;
        }

        AtlasLoader loader = AtlasLoader.LoadAtlas("biaoqing");
        while (!loader.AssetReady)
        {
            yield return null;
        }
    }
  
    /// <summary>
    /// Saves the account, and the password only when RemeberPwd is set, if either remember flag is
    /// on and both fields are non-empty; with both flags off the in-memory credentials are cleared.
    /// </summary>
    void _RemeberRealAcc()
    {
        if (PlayerSetting.RemeberPwd || PlayerSetting.RemeberAccount)
        {
            if (StrAccount.Length > 0 && StrPwd.Length > 0)
            {
                PlayerSetting.Account = strAccount;
                PlayerSetting.AccountPwd = PlayerSetting.RemeberPwd ? StrPwd : string.Empty;
            }
        }
        else
        {
            StrAccount = string.Empty;
            StrPwd = string.Empty;
        }
    }

    #endregion
    #region CreateAccount
    void OnHandleCreateAccountRsp(Protocol protocol)
    {
        // A body that is not a CreateAccountRsp gives null and is ignored.
        CreateAccountRsp rsp = protocol.GetBody() as CreateAccountRsp;

        if(rsp != null)
        {
            if (rsp.errorCode == (ushort)Protocols.Error.ErrorID.Success)
            {
                // On success the UI receives the account, password and platform type echoed back
                // in the response's request.
                EventManager.BroadcastL2UEvent<string, string, ushort>("L2U_Login_CreateAccountRsp", rsp.req.account, rsp.req.password, rsp.req.platformType);
            }
            else
            {
                CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent(((Protocols.Error.ErrorID)rsp.errorCode).ToString()), string.Empty));
                // On failure the tip is shown and the loading indicator hidden.
                EventManager.BroadcastL2UEvent<bool>("L2U_Login_HandleLoadingGameObject", false);
            }
        }
    }
    #endregion
    public void RemeberTempAcc(string account, string password)
    {        
        // Writes go to the singleton; _RemeberRealAcc saves these only after a successful login.
        loginLogic.StrAccount = account;
        loginLogic.StrPwd = password;
    }
    #region GetReqData
    private void RequestItemBagData()
    {
        ItemListReq req = new ItemListReq();
        req.col = -1;
        ClientNet.SendMessage(req);
    }

    private void RequestMallData()
    {//角色进入游戏重置本地数据并重新请求
        MallLogic.Instance.LoadMallData();
    }

    private void RequsetSignInStateData()
    {
        GetSignInStateReq req = new GetSignInStateReq();
        ClientNet.SendMessage(req);
    }

    private void RequsetVipFairyData()
    {
        PlayerGetSpecialFairyReq req = new PlayerGetSpecialFairyReq();
        ClientNet.SendMessage(req);
    }
    
    public void RequestMMVipReward()
    {
        // The member-state request is sent only on the MOMO platform.
        if (PCommonLogic.PlatformID == EPID.MOMO)
        {
            GetMomoMemberStateReq req = new GetMomoMemberStateReq();
            ClientNet.SendMessage(req);
        }
    }

    private void RequestFriendData()
    {
        // Friend and blacklist data are each loaded only if their init flag is still false.
        if (!FriendLogic.Instance.HasInitFriendData)
        {
            FriendLogic.Instance.LoadFriendData();
        }
        if (!FriendLogic.Instance.HasInitBlackData)
        {
            FriendLogic.Instance.LoadBlackData();
        }
    }
    private void RequestOwnWishData()
    {
        // Own wish data is requested only once per init flag, keyed by the main player's role ID.
        if (!WishLogic.wishLogic.HasInitOwnWishData)
        {
            WishLogic.wishLogic.RequestOwnWishData(GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId);
        }
    }
    #endregion

    public void GetOSSToken()
    {
        // Runs on the main game object because this class is not a MonoBehaviour.
        GameMain.maingame.StartCoroutine(GetOSSTokenItor());
    }

    IEnumerator GetOSSTokenItor()
    {
        // Does nothing without a main player; otherwise s_IsLoading stays true while the STS token
        // is fetched.
        if (GamePlayer.MainPlayer != null)
        {
            StSToken.s_IsLoading = true;
            PlayerAttrData data = GamePlayer.MainPlayer.PlayerAttr.AttrData;
            OSSPhotoLoader ossTokenLoader = OSSPhotoLoader.GetStsTokenLoader(data.RoleId, loginLogic.ServerZoneId, data.AuthSessionId);
            IEnumerator itor = ossTokenLoader.GetStsToken();
            while (itor.MoveNext())
            {
                yield return null;
            }
            StSToken.s_IsLoading = false;
        } 
    }

    IEnumerator UploadHeadPhoto(PlayerAttrData data)
    {
        // The STS token is always fetched first, even when no photo is uploaded afterwards.
        OSSPhotoLoader ossTokenLoader = OSSPhotoLoader.GetStsTokenLoader(data.RoleId, loginLogic.ServerZoneId, data.AuthSessionId);
        IEnumerator itor = ossTokenLoader.GetStsToken();
        while (itor.MoveNext())
        {
            yield return null;
        }

        if (!loginLogic.IsUseDefaultHeadImg && loginLogic.MMUseData.UserType == EMMUserType.NormalUser)
        {
            string fileDirPath = GlobalDefine.AppDir + GlobalDefine.s_PhotoFaceMidDir;
            // Uploads only when a big local face picture exists under the photo face directory.
            if (PhotoFtpLoader.JudgeHasTextureLocal(m_HeadPicName, fileDirPath, EPhotoSize.Big))
            {
                PhotoFtpLoader photoFtpLoader = PhotoFtpLoader.LoadPhoto(m_HeadPicName, fileDirPath, EPhotoSize.Big);
                itor = photoFtpLoader.LoadTextureLocal();
                while (itor.MoveNext())
                {
                    yield return null;
                }
                byte[] bytes = photoFtpLoader.m_PhotoInfo.Bytes;
                // The upload name is built from the picture bytes, the role ID and the face photo
                // type.
                string photoName = PhotoInfo.CreatePhotoName(bytes, data.RoleId, EPhotoType.Face);
                OSSPhotoLoader uploadloader = OSSPhotoLoader.UploadPhoto(photoName, loginLogic.ServerZoneId);

                itor = uploadloader.UploadPhoto(bytes, EPhotoType.Face, data.RoleId);
                while (itor.MoveNext())
                {
                    yield return null;
                }
                // Both loaders are released after the upload loop finishes.
                photoFtpLoader.RelaseLoader();
                uploadloader.RelaseLoader();

                string filePath = fileDirPath + "/" + m_HeadPicName + "_" + EPhotoSize.Big + GlobalDefine.PHOTO_EXTENSION;
                // The local big picture file is deleted after upload, if it exists.
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
            }
        }

        // Waits for OnLoadWorld to create the main player so the face-image event has a player to
        // update.
        while (GamePlayer.MainPlayer == null)
        {
            yield return null;
        }

        EventManager.BroadcastU2UEvent("U2U_Role_ChangeFaceImage");
    }

    void RequestActivityCenterData()
    {
        ActivityLogic.Instance.SendPlayerActivityGetListReq();
    }

    public void SendThirdLoginInfo(ulong roleId, string roleName, int roleLevel, string contextualModelId, DateTime CRoleTime)
    {
        // Only non-Internal platforms get the report; the dictionary is sent as JSON through
        // setExtendData.
        if (PCommonLogic.PlatformID != EPID.Internal)
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            long ConvertDateTime = HttpExtensions.ConvertDateTimeInt(CRoleTime);//角色创建时间戳
            dict.Add("roleId", roleId.ToString());
            dict.Add("roleName", roleName);
            // Levels of 1 or below are reported as "1"; for example 0 gives "1" and 5 gives "5".
            dict.Add("roleLevel", roleLevel <= 1 ? "1" : roleLevel.ToString());
            dict.Add("zoneId", ServerZoneId);
            dict.Add("zoneName", ZoneName);
            dict.Add("_id", contextualModelId);
            dict.Add("roleCTime", ConvertDateTime.ToString());
            // Balance, VIP and party name are sent as fixed values.
            dict.Add("balance", "0");
            dict.Add("vip", "1");
            dict.Add("partyName", "No gangs");
            Debug.Log("setExtendData:" + dict.toJson());
            PCommonLogic.CallPlatformMethod("setExtendData", dict.toJson());
        }
    }

    /// <summary>
    /// 通过地点id获得地点名称
    /// </summary>
    /// <param name="locationId"></param>
    public string GetLocationNameById(int locationId)
    {
        // Returns an empty string when no location matches the ID, otherwise its Name.
        LocationStaticData locationData = StaticDataVisitor.Instance.GetDataById<LocationStaticData>(locationId);
        if (locationData == null)
        {
            return string.Empty;
        }
        return locationData.Name;
    }

    public void OnGetMMUserInfo(string userInfo)
    {
        // Fills the existing MM info from the string, then notifies listeners.
        mmUseData.Serialize(userInfo);
        EventManager.BroadcastP2UEvent("P2U_GetSelfMMInfo");
    }



    /// <summary>
    /// Resets only credentials, MM user info and birth date; flags and server fields keep their
    /// values.
    /// </summary>
    public override void ClearLogicData()
    {
        strAccount = string.Empty;
        strPwd = string.Empty;
        mmUseData=new MMSelfInfo();       
        year ="1991";
        month = "01";
        day = "01";
    }
}
