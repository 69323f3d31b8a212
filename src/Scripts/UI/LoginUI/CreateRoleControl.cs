/*
 * Drives the create-role window: it fills in the name, birthday, area, constellation and head
 * picture, builds a 3D model to preview, and sends the create request. ReadyToShow starts
 * LoadData, which reads the platform profile (waiting for it on EPID.MOMO), stores the birthday on
 * LoginLogic and creates the area picker. It then prepares model resources once, picks a sex
 * toggle and marks the window Ready. Sex and skin changes go through RebuildPlayer, which replaces
 * the GamePlayer and renders it through a UI camera into a shared RenderTexture. The create-role
 * reply destroys the model, saves any downloaded photo, hides the window and sends the select-role
 * request.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using Protocols;
using StaticData;

public class CreateRoleControl : UIWindow
{
    [SerializeField]
    private InputField m_InputName;
    [SerializeField]
    private Text m_BirthdayText;
    [SerializeField]
    private Text m_AreaText;

    [SerializeField]
    private Image m_ConstellationImg;
    [SerializeField]
    private Button m_MMButton;
    [SerializeField]
    private Image m_HeadImg;
    [SerializeField]
    private RawImage m_HeadRawImg;

    [SerializeField]
    private LocationView m_PreLocationView;
    [SerializeField]
    private Transform m_TopLeft;
    [SerializeField]
    private Transform m_BottomRight;
    [SerializeField]
    private FittingZoom m_FittingZoom;
    [SerializeField]
    private RawImage m_ModelView;
    /// <summary>
    /// Indexed by GlobalFunc.GetConstellationIndex, so it needs an entry for every index that
    /// method can return.
    /// </summary>
    [SerializeField]
    public Sprite[] m_ConstellationSprites;
    [SerializeField]
    private Toggle[] m_SexToggle;
    [SerializeField]
    private GameObject m_SkinZone;
    /// <summary>
    /// Each toggle's GameObject name must be an ESkinColor member name, because OnSelectSkinColor
    /// parses it and InitSkinArea matches on it.
    /// </summary>
    [SerializeField]
    private Toggle[] m_SkinColorToggle;

    /// <summary>
    /// Set only when LoadData downloads a large profile photo; its texture feeds the head image and
    /// its bytes are saved after the role is created.
    /// </summary>
    private OSSPhotoLoader m_BigPhotoLoader = null;
    /// <summary>
    /// Created on the first model build and reused by every later UI camera; its size is the model
    /// view's rect at that moment.
    /// </summary>
    private RenderTexture m_RenderTexture;
    private GamePlayer m_Player;
    /// <summary>
    /// Defaults to false, so until a sex toggle sets it the chosen sex is Female.
    /// </summary>
    private bool m_isSelectedBoy;
    private LocationView m_LocationView;
    private ESkinColor m_SkinColour;
    /// <summary>
    /// Character limit handed to the random name generator.
    /// </summary>
    private int m_MaxCharCount = 16;

    /// <summary>
    /// Setting the area also shows its name from LoginLogic; the text is updated before the value
    /// is stored.
    /// </summary>
    public int Area
    {
        get
        {
            return m_Area;
        }
        set
        {
            m_AreaText.text = LoginLogic.loginLogic.GetLocationNameById(value);
            m_Area = value;
        }
    }
    private int m_Area;

    /// <summary>
    /// Model build still running, kept so that a new rebuild can stop an unfinished one.
    /// </summary>
    private Coroutine m_RebuildCoroutine;

    /// <summary>
    /// Area ids from which LoadData picks one at random when the window opens.
    /// </summary>
    private List<int> m_RandomLocation = new List<int> { 1, 2, 3, 4, 6, 7, 9, 12 };

    protected override void ReadyToShow(object uiData)
    {
        ChangeUIState(EUIState.Loading);
        // Runs on GameMain.maingame, so the coroutine is not tied to this window being enabled.
        GameMain.maingame.StartCoroutine(LoadData());
    }

    protected override void AlreadyHide()
    {
        // m_LocationView is created part way through LoadData, so hiding assumes loading got that
        // far.
        m_LocationView.DestroySelf();
        m_LocationView = null;
        if (m_BigPhotoLoader != null)
        {
            m_BigPhotoLoader.RelaseLoader();
            m_BigPhotoLoader = null;
        }
    }

    private IEnumerator LoadData()
    {
        // Paired with ShowLoading(false) at the end of this coroutine; LoadingControl counts the
        // two.
        LoadingControl.ShowLoading(true);

        m_HeadImg.gameObject.SetActive(true);
        // Placeholder head until LoadHeadImage picks the real one.
        m_HeadImg.sprite = CommonUI.Instance.GetHeadSprite(Protocols.ESex.Max);
        m_HeadRawImg.gameObject.SetActive(false);

        DateTime birthday = DateTime.MinValue;
        IEnumerator itor = null;

        if (PCommonLogic.PlatformID == Protocols.EPID.MOMO)
        {
            MMSelfInfo useData = LoginLogic.loginLogic.MMUseData;
            // Polls once per frame until the platform profile has loaded.
            while (useData.HasLoaded == false)
            {
                yield return null;
            }
            
            m_MMButton.gameObject.SetActive(true);
            m_InputName.text = useData.MMName;
            //MoMo名字长度可以很长，确保不超过角色名最大长度
            if (useData.MMName.Length > GlobalDefine.s_RoleNameMaxLength)
            {
                m_InputName.text = useData.MMName.Substring(0, GlobalDefine.s_RoleNameMaxLength);
            }
            birthday = useData.Birthday;
            m_BirthdayText.text = ConvertDateTimeToString(birthday);

            // The photo is downloaded only for normal users with at least one large photo, and not
            // when the first photo is the fixed address compared here; the download is stepped by
            // hand, one MoveNext per frame.
            if (useData.MMLargePhotos.Count > 0
                && useData.UserType == EMMUserType.NormalUser
                && useData.MMLargePhotos[0] != "http://img.immomo.com/album/3A/37/3A37B17B-78D0-16F5-6F0A-543BC1D49E63_L.jpg")
            {
                Debug.LogError("Large:" + useData.MMLargePhotos[0]);
                m_BigPhotoLoader = OSSPhotoLoader.DownLoadPhoto(useData.MMLargePhotos[0]);
                itor = m_BigPhotoLoader.DownloadPhoto();
                while (itor.MoveNext())
                {
                    yield return null;
                }
            }


        }
        else
        {
            m_MMButton.gameObject.SetActive(false);
            m_InputName.text = string.Empty;
            m_BirthdayText.text = "1990-01-01";
            // Default birthday off the platform; the shown text and the parsed value must match.
            birthday = DateTime.Parse("1990-01-01");
        }

        // 该时间需要先存储在LoginLogic上，避免产生方向依赖
        LoginLogic.loginLogic.Year = birthday.Year.ToString();
        LoginLogic.loginLogic.Month = birthday.Month.ToString();
        LoginLogic.loginLogic.Day = birthday.Day.ToString();

        //加载页面时，随机所在区域

        int index = UnityEngine.Random.Range(0, m_RandomLocation.Count);
        try
        {
            Area = m_RandomLocation[index];
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }

        index = GlobalFunc.GetConstellationIndex(birthday);
        m_ConstellationImg.sprite = m_ConstellationSprites[index];

        // The area picker is made once per showing and reused by OnAreaBtnClick; AlreadyHide
        // destroys it.
        m_LocationView = GameObject.Instantiate(m_PreLocationView) as LocationView;
        m_LocationView.gameObject.SetActive(false);
        // SetParent keeps the world pose by default, so the local offset, size, scale and rotation
        // are reset below to seat it in this window.
        m_LocationView.transform.SetParent(transform);

        RectTransform rect = m_LocationView.GetComponent<RectTransform>();
        rect.anchoredPosition3D = Vector3.zero;
        rect.sizeDelta = Vector2.zero;
        rect.localScale = Vector3.one;
        rect.localRotation = Quaternion.identity;

        // Runs after the photo download so that a downloaded texture can be used.
        LoadHeadImage();

        m_ModelView.gameObject.SetActive(false);

        // Model resources are prepared at most once, guarded by IsResPrepared on LoginLogic.
        if (LoginLogic.loginLogic.IsResPrepared == false)
        {
            itor = LoginLogic.loginLogic.PrepareModelResource();
            while (itor.MoveNext())
            {
                yield return null;
            }
            LoginLogic.loginLogic.IsResPrepared = true;
        }
        
        //本地创建角色
        m_Player = GamePlayer.CreatePlayerLogic(new PlayerAttrData());
        // None differs from both Male and Female, so the first RebuildPlayer after this always
        // builds a model; white matches the default skin choice.
        m_Player.PlayerAttr.AttrData.Sex = Protocols.ESex.None;//默认Sex为None
        m_Player.PlayerAttr.AttrData.SkinColour = ESkinColor.ToggleWhite;
        //皮肤选项默认白色
        InitSkinArea();

        // Index 0 is the male toggle and 1 the female one; normal platform users get their profile
        // sex, everyone else a random pick.
        int sexIndex = 0;
        if (PCommonLogic.PlatformID == Protocols.EPID.MOMO && LoginLogic.loginLogic.MMUseData.UserType == EMMUserType.NormalUser)
        {
            sexIndex = LoginLogic.loginLogic.MMUseData.MMSex == Protocols.ESex.Male ? 0 : 1;
        }
        else
        {
            sexIndex = UnityEngine.Random.Range(0, 2);//随机男女
        }

        m_SexToggle[sexIndex].isOn = true;
        BgMusicManager.Instance.PlayBgMusic(EBgMusicType.BeforeNoviceTeach, 0);

        LoadingControl.ShowLoading(false);

        ChangeUIState(EUIState.Ready);
    }

    // 添加监听创建角色的回复
    private void OnEnable()
    {
        // Listeners are added on enable and removed in OnDisable, which also destroys the current
        // model.
        EventManager.AddL2UEventListener<UInt64>("L2U_PlayerAttr_CreateRoleRsp", OnHandleCreatedRoleRSP);
        // 加入出生日期的改变的监听
        EventManager.AddU2UEventListener("U2U_Third_BirthdayChange", OnHandleBirthdayChange);

    }

    private void OnDisable()
    {
        EventManager.RemoveL2UEventListener<UInt64>("L2U_PlayerAttr_CreateRoleRsp", OnHandleCreatedRoleRSP);
        EventManager.RemoveU2UEventListener("U2U_Third_BirthdayChange", OnHandleBirthdayChange);
        // 释放资源
        GamePlayer.DestoryGamePlayer(m_Player);
    }

    private void InitSkinArea()
    {
        // With skin colour switched off the zone is hidden and white is forced; otherwise the
        // toggle named after ToggleWhite is turned on.
        bool open = ServerSetting.IsOpenSkinColor;
        m_SkinZone.SetActive(open);
        if (open)
        {
            for (int i = 0; i < m_SkinColorToggle.Length; i++)
            {
                if (m_SkinColorToggle[i].gameObject.name == ESkinColor.ToggleWhite.ToString())
                {
                    m_SkinColorToggle[i].isOn = true;
                }
            }
        }
        else
        {
            m_SkinColour = ESkinColor.ToggleWhite;
        }
    }

    public void OnSelectSkinColor(Toggle toggle)
    {
        if (toggle.isOn)
        {
            string newValue = toggle.gameObject.name;
            // Enum.Parse throws if the toggle's name is not an ESkinColor member. Only the toggle
            // being turned on acts, so one turned off in the same change is ignored.
            m_SkinColour = (ESkinColor)(int)Enum.Parse(typeof(ESkinColor), newValue);
            this.RebuildPlayer();
        }
    }

    private void OnHandleCreatedRoleRSP(UInt64 roleId)
    {
        //销毁GamePlayer
        GamePlayer.DestoryGamePlayer(m_Player);

        //图像从内存中保存到本地
        if (LoginLogic.loginLogic.IsUseDefaultHeadImg == false
            && LoginLogic.loginLogic.MMUseData.UserType == EMMUserType.NormalUser
            && m_BigPhotoLoader != null)
        {
            // The saved file is named from the role id, so role 42 gives Face_42_0; it is saved
            // only when a downloaded photo is in use for a normal user.
            LoginLogic.loginLogic.m_HeadPicName = EPhotoType.Face.ToString()
                + "_"
                + roleId.ToString()
                + "_"
                + 0;
            string dir = GlobalDefine.AppDir + GlobalDefine.s_PhotoFaceMidDir;
            PhotoFtpLoader.SaveAsLocalTexture(m_BigPhotoLoader.m_Bytes, LoginLogic.loginLogic.m_HeadPicName, dir, EPhotoSize.Big);
        }
        // The window is hidden before the new role is selected, and the wait then lasts until the
        // role login notification arrives.
        UIManager.HideUI(WndID);
        SelectRoleReq send = new SelectRoleReq();
        send.roleID = roleId;
        send.os = PCommonLogic.CurDeviceOS;
        ClientNet.SendMessage(send);

        // 此处等待逻辑服务器，主角登录成功消息
        NetWaitControl.StartWaiting(new ProtoID[]{ProtoID.CMD_LOGIN_ROLE_LOGIN_NTF});
    }

    private void OnHandleBirthdayChange()
    {
        // LoginLogic keeps the parts unpadded, so 1990, 1 and 1 give 1990-1-1, which TryParse
        // accepts.
        string birthday = LoginLogic.loginLogic.Year + "-" + LoginLogic.loginLogic.Month + "-" + LoginLogic.loginLogic.Day;
        DateTime result;
        if (DateTime.TryParse(birthday, out result))
        {
            // 根据出生日期，计算星座
            LoginLogic.loginLogic.MMUseData.Constellation = GlobalFunc.CalcConstellation(result);
            // 更新出生日期 
            m_BirthdayText.text = ConvertDateTimeToString(result);
            int constellationIndex = GlobalFunc.GetConstellationIndex(result);
            m_ConstellationImg.sprite = m_ConstellationSprites[constellationIndex];
        }
        else
        {
            Debug.LogError("parse datetime error:" + birthday);
        }
    }

    public void OnSelectBoy(bool isSelect)
    {
        if (isSelect)
        {
            m_isSelectedBoy = true;
            LoadHeadImage();

            this.RebuildPlayer();
        }
    }

    public void OnSelectGirl(bool isSelect)
    {
        if (isSelect)
        {
            m_isSelectedBoy = false;
            LoadHeadImage();

            this.RebuildPlayer();
        }

    }

    /// <summary>
    /// Zero-pads each part, so year 5, month 3 and day 7 give 0005-03-07.
    /// </summary>
    public string ConvertDateTimeToString(DateTime dateTime)
    {
        //返回值示例"2014-09-22"
        string str = dateTime.Year.ToString("D4")
            + "-" + dateTime.Month.ToString("D2")
            + "-" + dateTime.Day.ToString("D2");

        return str;
    }

    public void OnCreateRole()
    {
        // Empty names are rejected, and so are names over 16 characters, counted as C# string
        // length rather than by CalStrLength.
        if (m_InputName.text.Length <= 0)
        {
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(
                    SystemTips.GetTipsContent("Greate_RoleNameCantNull")
                , string.Empty, null), null);

        }
        else if(m_InputName.text.Length > 16)
        {
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(
                    SystemTips.GetTipsContent("Greate_RoleNameTooLong")
                , string.Empty, null), null);
        }
        else
        {
            CreateRoleReq msg = new CreateRoleReq();
        
            msg.roleName = m_InputName.text;
            // The birthday is rebuilt from the LoginLogic parts and sent as a short date string in
            // the current culture's format.
            msg.birthday = DateTime.Parse(LoginLogic.loginLogic.Year + "-"
                 + LoginLogic.loginLogic.Month + "-" + LoginLogic.loginLogic.Day).ToShortDateString();
            msg.location = this.Area;
            msg.sex = m_isSelectedBoy ? Protocols.ESex.Male : Protocols.ESex.Female;
            msg.headIcon = string.Empty;
            msg.puName = string.Empty;
            // The cast keeps the numeric value, so the two enums must share their numbering.
            msg.skinColour = (Protocols.SkinColour)m_SkinColour;
            ClientNet.SendMessage(msg);
            // 网络等待
            NetWaitControl.StartWaiting(ProtoID.CMD_LOGIN_CREATE_ROLE_RSP);
        }
    }

    /// <summary>
    /// 随机取名
    /// </summary>
    public void OnCreateRandomName()
    {
        // Cleared first, so the current text passed to the generator is always empty.
        m_InputName.text = string.Empty;
        
        Protocols.ESex ChoiceSex = m_isSelectedBoy ? Protocols.ESex.Male : Protocols.ESex.Female;
        string name = CRoleNameData.Instance.GetRandomName(ChoiceSex, m_InputName.text, m_MaxCharCount);
        // The result is cut to the role name limit, the same way LoadData cuts platform names.
        if (name.Length > GlobalDefine.s_RoleNameMaxLength)
        {
            name = name.Substring(0, GlobalDefine.s_RoleNameMaxLength);
        }
        m_InputName.text = name;
    }

    public void OnUserMMName()
    {
    }

    public void OnChangeBirthday()
    {
        string dataString = string.Empty;
        DateTime dateTime;
        // Reads the shown text, recomputes the constellation and passes the zero-padded date to
        // the platform method changeBirthdaySet; text that fails to parse is only logged.
        if (DateTime.TryParse(m_BirthdayText.text, out dateTime))
        {
            dataString = ConvertDateTimeToString(dateTime);

            int constellationIndex = GlobalFunc.GetConstellationIndex(dateTime);
            m_ConstellationImg.sprite = m_ConstellationSprites[constellationIndex];

            PCommonLogic.CallPlatformMethod("changeBirthdaySet", new string[] { dataString });
        }
        else
        {
            Debug.LogError("can not convert date to datetime:" + m_BirthdayText.text);
        }
    }

    public void OnAreaBtnClick()
    {
        //不销毁 重新赋值即可
        m_LocationView.InitView((locationId, locationName) => 
        {
            this.Area = locationId;
        }, this.Area);
    }

    #region private
    /// <summary>
    /// Counts a display width in which each Chinese character counts 2 and any other counts 1,
    /// after trimming spaces from both ends; for example " ab中 " gives 4.
    /// </summary>
    private int CalStrLength(string str)
    {
        int length = 0;
        foreach (char cTemp in str.Trim(' ').ToCharArray())
        {
            if (GlobalFunc.IsChineseCharacter(cTemp.ToString()))
            {
                //检测是否是中文
                length += 2;
            }
            else
            {
                length += 1;
            }
        }
        return length;
    }

    //当偏好性别、选择的皮肤调色改变时，需要展示角色，并清空当前角色的装备。
    private void RebuildPlayer()
    {
        Protocols.ESex orientaSex = m_isSelectedBoy ? Protocols.ESex.Male : Protocols.ESex.Female;

        // Nothing is rebuilt when the wanted sex and skin already match the current model, for
        // example when the same sex is chosen again.
        if (m_Player.PlayerAttr.AttrData.SkinColour != m_SkinColour
            || m_Player.PlayerAttr.AttrData.Sex != orientaSex)
        {
            //重新创建，若是频繁点击导致之前的GamePlayer还未创建完成，销毁协程
            if (m_RebuildCoroutine != null)
            {
                StopCoroutine(m_RebuildCoroutine);
                m_RebuildCoroutine = null;
            }

            // The old model is destroyed before its replacement is created, and the new one is
            // built by a coroutine, so it appears some frames later.
            GamePlayer.DestoryGamePlayer(m_Player);

            m_Player = GamePlayer.CreatePlayerLogic(new PlayerAttrData());
            m_RebuildCoroutine = StartCoroutine(CreateRole(m_Player, orientaSex, this.m_SkinColour));
        }

    }

    private IEnumerator CreateRole(GamePlayer player, Protocols.ESex sex, ESkinColor skinColor)
    {
        // The preview stays hidden from here until CreateUICamera shows it with the new model.
        m_ModelView.gameObject.SetActive(false);

        player.PlayerAttr.AttrData.Sex = sex;
        player.PlayerAttr.AttrData.SkinColour = skinColor;

        // Default clothes for the sex are tried on before the physical model is created.
        Dictionary<EItemType, int> defaultEquips = ItemBagLogic.Instance.GetAllDefaultClothEquips(sex);
        foreach (KeyValuePair<EItemType, int> item in defaultEquips)
        {
            player.RoleFitting.TryOnClothLogic(GlobalFunc.GetStaticDataById<ItemStaticData>(item.Value));
        }

        // CreatePlayerPhysic is stepped by hand, one MoveNext per frame.
        IEnumerator itor = player.CreatePlayerPhysic(EGameLayer.Player_UI, false);
        while (itor.MoveNext())
        {
            yield return null;
        }

        CreateUICamera(player);
        this.m_FittingZoom.TargetPlayer = this.m_Player;
    }

    //创建UI相机
    private void CreateUICamera(GamePlayer player)
    {
        // The camera covers the area between the two corner markers and renders only the Player_UI
        // layer; the transparent clear colour lets the window show behind the model.
        Camera uiCamera = player.CreateUIRoleCamera(m_TopLeft.position, m_BottomRight.position, null, EGameLayer.Player_UI);
        player.transform.position = UiPlayerModelPos.CreateRoleViewPos;
        uiCamera.clearFlags = CameraClearFlags.SolidColor;
        uiCamera.backgroundColor = new Color(0, 0, 0, 0);
        uiCamera.rect = new Rect(0, 0, 1, 1);

        this.m_FittingZoom.TargetPlayer = player;

        Vector2 size = m_ModelView.transform.GetComponent<RectTransform>().rect.size;
        // GetTemporary is called only once, so later builds reuse the texture at its first size,
        // with 4x anti-aliasing.
        if (m_RenderTexture == null)
        {
            m_RenderTexture = RenderTexture.GetTemporary(
                 (int)size.x, (int)size.y, 2, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default, 4);
        }

        uiCamera.targetTexture = m_RenderTexture;
        m_ModelView.texture = m_RenderTexture;

        m_ModelView.gameObject.SetActive(true);
    }

    //加载头像
    private void LoadHeadImage()
    {
        // IsUseDefaultHeadImg is set here and read again when the role is created, to decide
        // whether to save the photo.
        if (PCommonLogic.PlatformID == Protocols.EPID.MOMO)
        {
            //MoMo平台，有可能用户使用系统默认头像
            if (m_BigPhotoLoader != null && m_BigPhotoLoader.GetTexture != null)
            {
                LoginLogic.loginLogic.IsUseDefaultHeadImg = false;

                m_HeadImg.gameObject.SetActive(false);
                m_HeadRawImg.texture = m_BigPhotoLoader.GetTexture;
                m_HeadRawImg.gameObject.SetActive(true);
            }
            else
            {
                LoginLogic.loginLogic.IsUseDefaultHeadImg = true;
            }
        }
        else
        {
            LoginLogic.loginLogic.IsUseDefaultHeadImg = true;
        }

        // The default sprite follows the selected sex, so it changes with each sex toggle.
        if (LoginLogic.loginLogic.IsUseDefaultHeadImg)
        {
            m_HeadRawImg.gameObject.SetActive(false);
            m_HeadImg.sprite = CommonUI.Instance.GetHeadSprite(m_isSelectedBoy ? Protocols.ESex.Male : Protocols.ESex.Female);
            m_HeadImg.gameObject.SetActive(true);
        }
    }
    #endregion
}
