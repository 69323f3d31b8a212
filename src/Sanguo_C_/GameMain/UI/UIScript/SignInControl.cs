/*
 * Runs the monthly sign-in window: a grid of reward cells, the sign-in and set-mood buttons, the
 * month number images, a highlight on the next day to claim, and guide overlays. When shown, it
 * requests the reward list, or only the sign-in state if the list is already set up. The
 * reward-list handler then requests the state, and the state handler switches the window to Ready.
 * Server results arrive as L2U events, registered in OnDoEnable and removed in OnDoDisable. Each
 * handler redraws from SignInData and uses the event arguments only for the error code and the
 * buff text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Protocols;
using Error = Protocols.Error;
using StaticData;
using System;

public class SignInControl : UIWindow {

    [SerializeField]
    private Button m_SignInBtn;

    [SerializeField]
    private Text m_SignInBtnText;

    [SerializeField]
    private Button m_SetMoodBtn;

    [SerializeField]
    private Image m_SetMoodImg;

    [SerializeField]
    private Text m_SignInNumTxt;

    [SerializeField]
    private MoodBoard m_MoodBoard;

    [SerializeField]
    private SignInRewardItem m_SignInRewardItemPrefab;

    [SerializeField]
    private RectTransform m_ItemContainer;

    [SerializeField]
    private BuffTipsBox m_BuffTipsBox;

    [SerializeField]
    private GameObject m_HighlightEffect;

    [SerializeField]
    private RectTransform m_Mask;

    [SerializeField]
    private RectTransform m_CloseBtn;

    [SerializeField]
    private Image m_MonthImage1;

    [SerializeField]
    private Image m_MonthImage2;

    [SerializeField]
    private Sprite[] m_MonthSprites;

    [SerializeField]
    private GameObject m_DecorateGameObject;

    /// <summary>
    /// Atlas behind the mood image, kept so OnDoDestroy can release it. Each icon load replaces the
    /// reference.
    /// </summary>
    private AtlasLoader m_atlasLoader;

    /// <summary>
    /// Pool of reward cells. Cell i shows reward i and, once that day is signed, record i. Cells
    /// are added but never removed.
    /// </summary>
    private List<SignInRewardItem> m_SignInRewardItems = new List<SignInRewardItem>();

    protected override void OnDoDestroy()
    {
        if (m_atlasLoader != null)
        {
            m_atlasLoader.ReleaseAtlas();
        }
    }

    protected override void ReadyToShow(object uiData)
    {
        CommonUI.Instance.ItemDetailView.AttachTo(UICanvas.transform, true);
        // The window stays Waiting until HandleGetSignInStateRsp switches it to Ready, including
        // when the reward list is fetched first.
        ChangeUIState(EUIState.Waiting);

        if (SignInLogic.signInLogic.HasInitSignInRewardList)
        {
            GetSignInStateReq reqOne = new GetSignInStateReq();

            ClientNet.SendMessage(reqOne);
            NetWaitControl.StartWaiting(ProtoID.CMD_SIGNIN_GET_SIGN_IN_STATE_RSP);
        }
        else
        {
            GetSignInRewardListReq reqTwo = new GetSignInRewardListReq();

            ClientNet.SendMessage(reqTwo);
            NetWaitControl.StartWaiting(ProtoID.CMD_SIGNIN_GET_SIGN_IN_REWARD_LIST_RSP);
        }

        GuideData.Instance.Trigger(EGuideStep.SignIn_ClickSignInBtn);
    }

    protected override void AlreadyHide()
    {
        // When leaving, the guide resets to the quest menu step if the sign-in quest is completed,
        // and otherwise back to clicking the sign-in icon.
        if(QuestLogic.Instance.GetStatusByTemplateId((int)EGuideQuestId.SignIn) == AcceptedQuestStatus.Completed)
        {
            GuideData.Instance.ResetNextStep(EGuideStep.Quest_CompleteTaskMenu);
        }
        else
        {
            GuideData.Instance.ResetNextStep(EGuideStep.SignIn_ClickSignInIcon);
        }

        CommonUI.Instance.ItemDetailView.Free();

        // Each reward cell's atlas is released on hide.
        for (int i = 0; i < m_SignInRewardItems.Count; i++)
        {
            m_SignInRewardItems[i].ReleaseAtlas();
        }

        HideGuide();
    }

    protected override void OnDoAwake()
    {
        m_HighlightEffect.SetActive(false);
    }

    protected override void OnDoEnable()
    {
        GuideData.Instance.RegisterResponse(EGuideStep.SignIn_ClickSignInBtn, ShowGuide);
        GuideData.Instance.RegisterResponse(EGuideStep.SignIn_ShowMoodPanel, ShowGuide);
        GuideData.Instance.RegisterResponse(EGuideStep.SignIn_ConfirmSignIn, ShowGuide);
        GuideData.Instance.RegisterResponse(EGuideStep.SignIn_ConfirmBuff, ShowGuide);
        GuideData.Instance.RegisterResponse(EGuideStep.SignIn_SignInClose, ShowGuide);

        EventManager.AddL2UEventListener("L2U_SignIn_GetSignInRewardListRsp", HandleGetSignInRewardListRsp);
        EventManager.AddL2UEventListener("L2U_SignIn_GetSignInStateRsp", HandleGetSignInStateRsp);
        EventManager.AddL2UEventListener<Error.ErrorID>("L2U_SignIn_SignInRsp", HandleSignInRsp);
        EventManager.AddL2UEventListener<Error.ErrorID, string>("L2U_SignIn_SetSignInMoodRsp", HandleSetSignInMoodRsp);
        EventManager.AddU2UEventListener<bool>("U2U_ItemTipsEnabled", HandleItemTipsEnabled);
    }

    protected override void OnDoDisable()
    {
        EventManager.RemoveL2UEventListener("L2U_SignIn_GetSignInRewardListRsp", HandleGetSignInRewardListRsp);
        EventManager.RemoveL2UEventListener("L2U_SignIn_GetSignInStateRsp", HandleGetSignInStateRsp);
        EventManager.RemoveL2UEventListener<Error.ErrorID>("L2U_SignIn_SignInRsp", HandleSignInRsp);
        EventManager.RemoveL2UEventListener<Error.ErrorID, string>("L2U_SignIn_SetSignInMoodRsp", HandleSetSignInMoodRsp);
        EventManager.RemoveU2UEventListener<bool>("U2U_ItemTipsEnabled", HandleItemTipsEnabled);
    }

    public void OnSignIn()
    {
        // Signing in only opens the mood board; the board sends the actual sign-in request
        // together with the chosen mood.
        m_HighlightEffect.gameObject.SetActive(false);
        m_MoodBoard.SetViewVisible(true);

        GuideData.Instance.Trigger(EGuideStep.SignIn_ShowMoodPanel);
    }

    public void OnClose()
    {
        UIManager.ShowUISync(EWndID.UI_World, null, EWndID.UI_SignIn);
    }

    public void OnScrollContentValueChanged(Vector2 vec2)
    {
        // Scrolling moves the next-day cell, so the highlight's visibility is checked again.
        StartCoroutine(CheckHighlightEffect());
    }

    private void HandleItemTipsEnabled(bool flag)
    {
        // The highlight is hidden while item tips are open and checked again when they close.
        if (flag)
        {
            m_HighlightEffect.gameObject.SetActive(false);
        }
        else
        {
            StartCoroutine(CheckHighlightEffect());
        }
    }

    private void HandleGetSignInRewardListRsp()
    {
        NetWaitControl.StopWaiting();

        ResetSignInRewardItems();
        ResetSignInMonthImage();

        RefreshSignInRecords();
        // The total shown is the record count, which is the number of signed days.
        m_SignInNumTxt.text = SystemTips.GetTipsContent("SignIn_TotalNum", new string[] { string.Empty + (SignInData.Instance.SignInRecords.Count) });

        // The state request comes after the reward list, so both are loaded before the window
        // becomes Ready.
        GetSignInStateReq req = new GetSignInStateReq();

        ClientNet.SendMessage(req);
        NetWaitControl.StartWaiting(ProtoID.CMD_SIGNIN_GET_SIGN_IN_STATE_RSP);
    }

    private void HandleGetSignInStateRsp()
    {
        ChangeUIState(EUIState.Ready);
        NetWaitControl.StopWaiting();

        ResetSignInRewardItems();
        ResetSignInMonthImage();

        RefreshSignInRecords();
        m_SignInNumTxt.text = SystemTips.GetTipsContent("SignIn_TotalNum", new string[] { string.Empty + (SignInData.Instance.SignInRecords.Count) });
        // ResetSignInRewardItems above has set the unsigned button state, and it is overridden
        // here when today is already signed.
        m_SignInBtn.interactable = (SignInData.Instance.AlreadySignIn ? false : true);
        if (SignInData.Instance.AlreadySignIn)
        {
            m_SignInBtnText.text = SystemTips.GetTipsContent("SignIn_SignInBtnTextSigned");
        }

        // Exactly one of the two is shown: the set-mood button while MoodId is 0, the mood image
        // otherwise.
        m_SetMoodBtn.gameObject.SetActive(SignInData.Instance.MoodId == 0);
        m_SetMoodImg.gameObject.SetActive(SignInData.Instance.MoodId != 0);
        StartLoadMood();

        StartCoroutine(CheckHighlightEffect());
    }
    private void HandleSignInRsp(Error.ErrorID error)
    {
        if (error == Error.ErrorID.Success)
        {
            m_SignInBtn.interactable = false;
            m_SignInBtnText.text = SystemTips.GetTipsContent("SignIn_SignInBtnTextSigned");
            RefreshSignInRecords();
        }
        else if (error == Error.ErrorID.SignIn_AlreadySignIn)
        {
            m_SignInBtn.interactable = false;
            m_SignInBtnText.text = SystemTips.GetTipsContent("SignIn_SignInBtnTextSigned");
        }
        else if (error == Error.ErrorID.SignIn_MonthInvalid)
        {
            // The month changed, so the cells are rebuilt from the new reward list and both
            // buttons return to the unsigned state.
            ResetSignInRewardItems();
        }

        // The count text is refreshed whatever the error code is.
        m_SignInNumTxt.text = SystemTips.GetTipsContent("SignIn_TotalNum", new string[] { string.Empty + (SignInData.Instance.SignInRecords.Count) });

        StartCoroutine(CheckHighlightEffect());
    }
    private void HandleSetSignInMoodRsp(Error.ErrorID error, string buffDesc)
    {
        if (error == Error.ErrorID.Success)
        {
            m_SetMoodBtn.gameObject.SetActive(false);
            m_SetMoodImg.gameObject.SetActive(true);
            StartLoadMood();
            m_BuffTipsBox.SetViewVisible(true);
            // The buff box shows the mood stored in SignInData together with the buff text from
            // the event.
            m_BuffTipsBox.RefreshUI(StaticData.StaticDataVisitor.Instance.GetDataById<SignInMoodStaticData>(SignInData.Instance.MoodId), buffDesc);

            GuideData.Instance.Trigger(EGuideStep.SignIn_ConfirmBuff);

            RefreshSignInRecords();
        }
        else if (error == Error.ErrorID.SignIn_MonthInvalid)
        {
            ResetSignInRewardItems();
        }

        m_SignInNumTxt.text = SystemTips.GetTipsContent("SignIn_TotalNum", new string[] { string.Empty + (SignInData.Instance.SignInRecords.Count) });

        StartCoroutine(CheckHighlightEffect());
    }

    private void RefreshSignInRecords()
    {
        List<SignInRecord> signInRecords = SignInData.Instance.SignInRecords;
        // Record i refreshes cell i, starting from the first cell, so there must be at least as
        // many cells as records.
        for (int i = 0; i < signInRecords.Count; ++i)
        {
            m_SignInRewardItems[i].RefreshUI(signInRecords[i]);
        }
        // After the records, the grid is scrolled so that the current sign-in row is in view.
        ReFreshmItemContainerPosition();
    }

    private void ResetSignInRewardItems()
    {
        // The pool is sized to the reward list before the rewards are written to cells 0 to Count
        // - 1.
        CheckCreateRewardItem();

        List<SignInReward> rewards = SignInData.Instance.SignInRewards;
        for (int i = 0; i < rewards.Count; ++i)
        {
            m_SignInRewardItems[i].RefreshUI(rewards[i]);
        }

        // Resetting always returns the buttons to the unsigned state; callers that know the day is
        // signed set them again afterwards.
        m_SignInBtn.interactable = true;
        m_SignInBtnText.text = SystemTips.GetTipsContent("SignIn_SignInBtnTextSignIn");
        m_SetMoodBtn.gameObject.SetActive(true);
        m_SetMoodImg.gameObject.SetActive(false);
    }

    private void ResetSignInMonthImage()
    {
        int month = SignInData.Instance.Month;
        // A one-digit month uses its own index in m_MonthSprites and hides the second image. A
        // two-digit month uses index 1 for the first image and month - 10 for the second, so month
        // 12 gives indices 1 and 2.
        if (month < 10)
        {
            m_MonthImage1.sprite = m_MonthSprites[month];
            m_MonthImage2.gameObject.SetActive(false);
            m_DecorateGameObject.gameObject.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-45f, -13f, 0f);
        }
        else 
        {
            m_MonthImage1.sprite = m_MonthSprites[1];
            m_MonthImage2.sprite = m_MonthSprites[month - 10];
        }
       
    }

    private void CheckCreateRewardItem()
    {
        // New cells are created only beyond the current pool size. For example, 28 pooled cells
        // and 31 rewards add three.
        int iPrefabID = m_SignInRewardItems.Count;
        for (int i = iPrefabID; i < SignInData.Instance.SignInRewards.Count; i++)
        {
            GameObject go = GameObject.Instantiate(m_SignInRewardItemPrefab.gameObject) as GameObject;
            go.transform.SetParent(m_ItemContainer);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;

            m_SignInRewardItems.Add(go.GetComponent<SignInRewardItem>());
        }
        

        for (int i = 0; i < m_SignInRewardItems.Count; ++i)
        {
            // Cells beyond the reward count stay pooled but hidden, for example after a switch to
            // a shorter month.
            if (i < SignInData.Instance.SignInRewards.Count)
            {
                m_SignInRewardItems[i].gameObject.SetActive(true);
            }
            else
            {
                m_SignInRewardItems[i].gameObject.SetActive(false);
            }
        }
    }

    IEnumerator LoadIcon(string moodIcon)
    {
        AtlasLoader loader = AtlasLoader.LoadAtlas("biaoqing");
        // Checks the atlas once per frame; when ready, the loader is kept for release in
        // OnDoDestroy.
        while (!loader.AssetReady)
        {
            yield return null;
        }
        if (loader != null)
        {
            m_atlasLoader = loader;
            var spr = loader.GetSprite(moodIcon);
            
            if (spr != null)
            {
                m_SetMoodImg.sprite = spr;
            }
            else
            {
                Debug.LogError("have not find the atlas:" + moodIcon + " from biaoqing.ats");
            }
        }
    }

    private void StartLoadMood()
    {
        // The mood id set in SignInData picks the row. When no row matches, no icon is loaded.
        SignInMoodStaticData moodData = StaticData.StaticDataVisitor.Instance.GetDataById<SignInMoodStaticData>(SignInData.Instance.MoodId);
        if (moodData != null)
        {
            GameMain.maingame.StartCoroutine(LoadIcon(moodData.Icon));
        }
    }

    private IEnumerator CheckHighlightEffect()
    {
        // Waiting one frame means the positions below are read after this frame's UI changes.
        yield return null;

        if (SignInData.Instance.AlreadySignIn)
        {
            m_HighlightEffect.SetActive(false);
        }
        else if (m_SignInRewardItems != null && m_SignInRewardItems.Count > SignInData.Instance.SignInRecords.Count)
        {
            // The next day to claim is the cell at index SignInRecords.Count; with 5 records that
            // is cell 5, the sixth day. This check runs only while that cell exists.
            m_SignInRewardItems[SignInData.Instance.SignInRecords.Count].AttachHighlight(m_HighlightEffect);
            // The mask's top edge and the effect's height are both taken in the mask parent's
            // local space, so they can be compared.
            float maskTopY = -(m_Mask.rect.yMin);
            float effectTopY = m_Mask.parent.worldToLocalMatrix.MultiplyPoint(m_HighlightEffect.transform.position).y;

            // The highlight is hidden when its position plus 42 units goes past the mask's top,
            // which is when it has scrolled out of view.
            if (maskTopY < effectTopY + 42f)
            {
                m_HighlightEffect.SetActive(false);
            }
            else
            {
                m_HighlightEffect.SetActive(true);
            }
        }
    }

    private void ReFreshmItemContainerPosition()
    {

        Vector3 vec3 = m_ItemContainer.anchoredPosition3D;
        // Here iRecordCount holds the reward count, meaning the days in the month, and
        // iSignInCount holds the number of signed days.
        int iRecordCount = (SignInData.Instance.SignInRewards == null ? 0 :SignInData.Instance.SignInRewards.Count);
        int iSignInCount = (SignInData.Instance.SignInRecords == null ? 0 :SignInData.Instance.SignInRecords.Count);

        //剩余的天数
        int iLastCount = iRecordCount-iSignInCount ;
        int max = 2;
        // Seven cells form one row. For example, 15 signed days out of 30 give iLine 2 and 15
        // remaining, so y = 110 × (2 − 2 + 1) = 110. With 20 signed days, only 10 remain, so y
        // becomes the container height minus 325. With fewer than 14 signed days the grid stays at
        // the top.
        int iLine = iSignInCount / 7;

        if (iLine >= max)
        {
            if (iLastCount > 14) //剩余的天数
            {
                vec3.y = 110 * (iLine - max + 1);
            }
            else
            {
                vec3.y = m_ItemContainer.sizeDelta.y - 325;
            }
           
        }
        else
        {
            vec3.y = 0;
        }

        // Setting the ScrollRect velocity to zero stops any leftover scroll movement from pulling
        // the content away from the position set below.
        ScrollRect scrollRect = m_Mask.GetComponent<ScrollRect>();
        if (scrollRect != null)
        {
            scrollRect.velocity = new Vector2(0, 0);
        }
        m_ItemContainer.anchoredPosition3D = vec3;
    }

    private void ShowGuide()
    {
        // StartCoroutine needs an active component, so guide steps fired while the window is
        // hidden draw nothing.
        if (isActiveAndEnabled)
        {
            StartCoroutine(DrawGuide());
        }
    }

    private void HideGuide()
    {
        // The shared guide is freed only while it is active and parented to this window, so a
        // guide owned by another window is left alone.
        if (CommonUI.Instance.CommonGuide.gameObject.activeSelf && CommonUI.Instance.CommonGuide.transform.parent == transform)
        {
            CommonUI.Instance.CommonGuide.Free();
        }
    }

    private IEnumerator DrawGuide()
    {
        // The guide is drawn one frame after the step fires, over the control that matches the
        // current step.
        yield return null;

        if (GuideData.Instance.CurrentStep == EGuideStep.SignIn_ClickSignInBtn)
        {
            RectTransform rect = m_SignInBtn.gameObject.GetComponent<RectTransform>();
            CommonUI.Instance.CommonGuide.ShowUI(transform, new GuidePosData[] { new GuidePosData(rect.position, rect.rect) }, true);
        }
        else if (GuideData.Instance.CurrentStep == EGuideStep.SignIn_ShowMoodPanel)
        {
            RectTransform rect = m_MoodBoard.MoodItemContainerMask;        
            CommonUI.Instance.CommonGuide.ShowUI(transform, new GuidePosData[] { new GuidePosData(rect.position, rect.rect) }, true);
        }
        else if (GuideData.Instance.CurrentStep == EGuideStep.SignIn_ConfirmSignIn)
        {
            RectTransform rect = m_MoodBoard.ConfirmBtn;
            CommonUI.Instance.CommonGuide.ShowUI(transform, new GuidePosData[] {new GuidePosData(rect.position, rect.rect) }, true);
        }
        else if (GuideData.Instance.CurrentStep == EGuideStep.SignIn_ConfirmBuff)
        {
            RectTransform rect = m_BuffTipsBox.BtnOK;
            CommonUI.Instance.CommonGuide.ShowUI(transform, new GuidePosData[] { new GuidePosData(rect.position, rect.rect) }, true);
        }
        else if (GuideData.Instance.CurrentStep == EGuideStep.SignIn_SignInClose)
        {
            CommonUI.Instance.CommonGuide.ShowUI(transform, new GuidePosData[] { new GuidePosData(m_CloseBtn.position, m_CloseBtn.rect) }, true);
        }
    }
}
