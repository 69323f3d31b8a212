/*
 * Shows modal pop-up boxes with either one OK button or a Yes and No pair, and stacks requests so
 * the newest covers older ones. A public Show call that the player location does not block wraps
 * the content, button labels and callbacks into a TipsBoxElem. It pushes that entry and calls
 * HandleTips, which renders the top of the stack or hides the box area when the stack is empty. A
 * button click pops the top entry, runs its matching callback and calls HandleTips again,
 * revealing the next box down. HideAllTipsBox empties the stack and runs each entry's cancel path.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 弹出框
/// </summary>
public class TipsBoxControl : MonoBehaviour
{
    [SerializeField]
    private Text m_TitleLabel;
    [SerializeField]
    private Text m_TipsLabel;
    [SerializeField]
    private Button m_OkButton;
    [SerializeField]
    private Button m_YesButton;
    [SerializeField]
    private Button m_NoButton;
    /// <summary>
    /// SetTipsBox rewrites these labels every time a box is shown.
    /// </summary>
    [SerializeField]
    public Text m_OKLabel;
    [SerializeField]
    public Text m_YesLabel;
    [SerializeField]
    public Text m_NoLabel;
    /// <summary>
    /// Root of the visible box; IsShowing reports its active state.
    /// </summary>
    [SerializeField]
    private GameObject m_BoxArea;
    /// <summary>
    /// Cloned on demand in SetTipsBox when the item view pool is too small.
    /// </summary>
    [SerializeField]
    private GameObject m_GlobalItemPreb;
    [SerializeField]
    private GameObject m_ItemParent;
    [SerializeField]
    private RectTransform m_ContentTransform;
    /// <summary>
    /// SetTipsBox resizes its width to fit the item row.
    /// </summary>
    [SerializeField]
    private RectTransform m_ScrollRectTransform;
    /// <summary>
    /// Records whether ItemDetailView was attached, so hiding calls Free only after a matching
    /// AttachTo.
    /// </summary>
    private bool m_IsAttach;

    /// <summary>
    /// Content heights used with and without an item row.
    /// </summary>
    private int m_HasItemsHight = 290;
    private int m_NoItemsHight = 215;

    #region CallbackDefine
    public delegate void CallBKNoData();
    /// <summary>
    /// Receives the object that was stored with the callback when the box was created.
    /// </summary>
    public delegate void CallBKWithData(object data);
    #endregion

    #region TipsBoxElem
    /// <summary>
    /// One stacked box: its labels, content and mode. m_bOkMode decides which handlers act: the OK
    /// handler does nothing in Yes/No mode, and the Yes and No handlers do nothing in OK mode.
    /// </summary>
    abstract class TipsBoxElem
    {
        internal string m_strOK = string.Empty;
        internal string m_strYes = string.Empty;
        internal string m_strNo = string.Empty;
        internal bool m_bOkMode;
        internal TipsBoxContent m_Content;

        public abstract void TipsBoxOnOK();
        public abstract void TipsBoxOnYes();
        public abstract void TipsBoxOnNO();
        public abstract void TipsBoxOnCancel();
    }

    class TipsBoxNoData : TipsBoxElem
    {
        public CallBKNoData m_OkCallback;
        public CallBKNoData m_YesCallback;
        public CallBKNoData m_NoCallback;

        public TipsBoxNoData(TipsBoxContent content, string strOK, CallBKNoData okCallback)
        {
            m_bOkMode = true;
            m_Content = content;
            m_strOK = strOK;
            m_OkCallback = okCallback;
        }

        public TipsBoxNoData(TipsBoxContent content, string strYes, CallBKNoData yesCallback, CallBKNoData noCallback)
        {
            m_bOkMode = false;
            m_Content = content;
            m_strYes = strYes;
            m_YesCallback = yesCallback;
            m_NoCallback = noCallback;
        }

        public TipsBoxNoData(TipsBoxContent content, string strYes, CallBKNoData yesCallback, string strNo, CallBKNoData noCallback)
        {
            m_bOkMode = false;
            m_Content = content;
            m_strYes = strYes;
            m_strNo = strNo;
            m_YesCallback = yesCallback;
            m_NoCallback = noCallback;
        }

        public override void TipsBoxOnOK()
        {
            if (m_bOkMode && m_OkCallback != null)
            {
                m_OkCallback();
            }
        }

        public override void TipsBoxOnYes()
        {
            if (!m_bOkMode && m_YesCallback != null)
            {
                m_YesCallback();
            }
        }

        public override void TipsBoxOnNO()
        {
            if (!m_bOkMode && m_NoCallback != null)
            {
                m_NoCallback();
            }
        }

        /// <summary>
        /// Closing without a choice counts as OK in OK mode and as No in Yes/No mode; a null
        /// callback is skipped.
        /// </summary>
        public override void TipsBoxOnCancel()
        {
            if (m_bOkMode)
            {
                if (m_OkCallback != null)
                {
                    m_OkCallback();
                }
            }
            else if (m_NoCallback != null)
            {
                m_NoCallback();
            }
        }
    }

    /// <summary>
    /// Same dispatch as TipsBoxNoData, but each callback receives the object given with it at
    /// construction.
    /// </summary>
    class TipsBoxWithData : TipsBoxElem
    {
        public CallBKWithData m_OkCallback;
        public CallBKWithData m_YesCallback;
        public CallBKWithData m_NoCallback;

        public object m_OkData;
        public object m_YesData;
        public object m_NoData;

        public TipsBoxWithData(TipsBoxContent content, string strOK, CallBKWithData okCallback, object okData)
        {
            m_bOkMode = true;
            m_Content = content;
            m_strOK = strOK;
            m_OkCallback = okCallback;
            m_OkData = okData;
        }

        public TipsBoxWithData(TipsBoxContent content, string strYes, CallBKWithData yesCallback, object yesData, CallBKWithData noCallback, object noData)
        {
            m_bOkMode = false;
            m_Content = content;
            m_strYes = strYes;
            m_YesCallback = yesCallback;
            m_NoCallback = noCallback;
            m_YesData = yesData;
            m_NoData = noData;
        }

        public TipsBoxWithData(TipsBoxContent content, string strYes, CallBKWithData yesCallback, object yesData, string strNo, CallBKWithData noCallback, object noData)
        {
            m_bOkMode = false;
            m_Content = content;
            m_strYes = strYes;
            m_strNo = strNo;
            m_YesCallback = yesCallback;
            m_NoCallback = noCallback;
            m_YesData = yesData;
            m_NoData = noData;
        }

        public override void TipsBoxOnOK()
        {
            if (m_bOkMode && m_OkCallback != null)
            {
                m_OkCallback(m_OkData);
            }
        }

        public override void TipsBoxOnYes()
        {
            if (!m_bOkMode && m_YesCallback != null)
            {
                m_YesCallback(m_YesData);
            }
        }

        public override void TipsBoxOnNO()
        {
            if (!m_bOkMode && m_NoCallback != null)
            {
                m_NoCallback(m_NoData);
            }
        }

        public override void TipsBoxOnCancel()
        {
            if (m_bOkMode)
            {
                if (m_OkCallback != null)
                {
                    m_OkCallback(m_OkData);
                }
            }
            else if (m_NoCallback != null)
            {
                m_NoCallback(m_NoData);
            }
        }
    }
    #endregion

    /// <summary>
    /// Item views grown in SetTipsBox and reused across boxes; HandleTips hides them all before
    /// each render.
    /// </summary>
    private List<CommonItemBrief> m_ItemList = new List<CommonItemBrief>();

    /// <summary>
    /// Last in, first out: a box opened while another is showing is displayed first, and the
    /// earlier one returns when it closes.
    /// </summary>
    private Stack<TipsBoxElem> m_TipsBoxStack = new Stack<TipsBoxElem>();

    #region Mono method
    private void Awake()
    {
        // Keeps the box area across scene loads and starts it hidden.
        DontDestroyOnLoad(m_BoxArea);
        m_BoxArea.SetActive(false);
    }
    #endregion

    #region public method ShowTips

    /// <summary>
    /// Each Show overload does nothing when CanShowView is false and forceToShow is not set, and
    /// the request is not kept. The default OK or Yes label comes from the All_OkYes tip key.
    /// </summary>
    public void ShowOKTipsBox(TipsBoxContent content, CallBKNoData okCallback = null, bool forceToShow = false)
    {
        if (forceToShow || CanShowView())
        {
            string okStr = SystemTips.GetTipsContent("All_OkYes");
            ShowOKBoxNoData(content, okStr, okCallback);
        }
    }

    public void ShowOKTipsBox(TipsBoxContent content, string strOK, CallBKNoData okCallback, bool forceToShow = false)
    {
        if (forceToShow || CanShowView())
        {
            ShowOKBoxNoData(content, strOK, okCallback);
        }
    }

    public void ShowOKTipsBox(TipsBoxContent content, CallBKWithData okCallback, object okData, bool forceToShow = false)
    {
        if (forceToShow || CanShowView())
        {
            string okStr = SystemTips.GetTipsContent("All_OkYes");
            ShowOKBoxWithData(content, okStr, okCallback, okData);
        }
    }

    public void ShowOKTipsBox(TipsBoxContent content, string strOK, CallBKWithData okCallback, object okData, bool forceToShow = false)
    {
        if (forceToShow || CanShowView())
        {
            ShowOKBoxWithData(content, strOK, okCallback, okData);
        }
    }

    public void ShowYesNoTipsBox(TipsBoxContent content, CallBKNoData yesCallback, CallBKNoData noCallback = null, bool forceToShow = false)
    {
        if (forceToShow || CanShowView())
        {
            string yesStr = SystemTips.GetTipsContent("All_OkYes");
            ShowYesNoBox(content, yesStr, yesCallback, noCallback);
        }
    }

    public void ShowYesNoTipsBox(TipsBoxContent content, string strYes, CallBKNoData yesCallback, CallBKNoData noCallback = null, bool forceToShow = false)
    {
        if (forceToShow || CanShowView())
        {
            ShowYesNoBox(content, strYes, yesCallback, noCallback);
        }
    }

    public void ShowYesNoTipsBox(TipsBoxContent content, string strYes, CallBKNoData yesCallback, string strNo, CallBKNoData noCallback, bool forceToShow = false)
    {
        if (forceToShow || CanShowView())
        {
            ShowYesNoBox(content, strYes, yesCallback, strNo, noCallback);
        }
    }

    /// <summary>
    /// With noCallback and noData left null, pressing No or cancelling only closes the box.
    /// </summary>
    public void ShowYesNoTipsBox(TipsBoxContent content, CallBKWithData yesCallback, object yesData, CallBKWithData noCallback = null, object noData = null, bool forceToShow = false)
    {
        if (forceToShow || CanShowView())
        {
            string yesStr = SystemTips.GetTipsContent("All_OkYes");
            ShowYesNoBox(content, yesStr, yesCallback, yesData, noCallback, noData);
        }
    }


    public void ShowYesNoTipsBox(TipsBoxContent content, string strYes, CallBKWithData yesCallback, object yesData, CallBKWithData noCallback, object noData, bool forceToShow = false)
    {
        if (forceToShow || CanShowView())
        {
            ShowYesNoBox(content, strYes, yesCallback, yesData, noCallback, noData);
        }
    }

    public void ShowYesNoTipsBox(TipsBoxContent content, string strYes, CallBKWithData yesCallback, object yesData, string strNo, CallBKWithData noCallback, object noData, bool forceToShow = false)
    {
        if (forceToShow || CanShowView())
        {
            ShowYesNoBox(content, strYes, yesCallback, yesData, strNo, noCallback, noData);
        }
    }
    #endregion

    /// <summary>
    /// 隐藏所有弹出
    /// </summary>
    public void HideAllTipsBox()
    {
        HideAllBox();
    }

    public bool IsShowing()
    {
        return m_BoxArea.activeSelf;
    }

    #region inner method Show

    private void ShowOKBoxNoData(TipsBoxContent content, string strOK, CallBKNoData okCallback)
    {
        TipsBoxNoData tipsBox = new TipsBoxNoData(content, strOK, okCallback);
        m_TipsBoxStack.Push(tipsBox);
        HandleTips();
    }

    private void ShowOKBoxWithData(TipsBoxContent content, string strOK, CallBKWithData okCallback, object okData)
    {
        TipsBoxWithData tipsBox = new TipsBoxWithData(content, strOK, okCallback, okData);
        m_TipsBoxStack.Push(tipsBox);
        HandleTips();
    }

    private void ShowYesNoBox(TipsBoxContent content, string strYes, CallBKNoData yesCallback, CallBKNoData noCallback)
    {
        TipsBoxNoData tipsBox = new TipsBoxNoData(content, strYes, yesCallback, noCallback);
        m_TipsBoxStack.Push(tipsBox);
        HandleTips();
    }

    private void ShowYesNoBox(TipsBoxContent content, string strYes, CallBKNoData yesCallback, string strNo, CallBKNoData noCallback)
    {
        TipsBoxNoData tipsBox = new TipsBoxNoData(content, strYes, yesCallback, strNo, noCallback);
        m_TipsBoxStack.Push(tipsBox);
        HandleTips();
    }

    private void ShowYesNoBox(TipsBoxContent content, string strYes, CallBKWithData yesCallback, object yesData, CallBKWithData noCallback, object noData)
    {
        TipsBoxWithData tipsBox = new TipsBoxWithData(content, strYes, yesCallback, yesData, noCallback, noData);
        m_TipsBoxStack.Push(tipsBox);
        HandleTips();
    }

    private void ShowYesNoBox(TipsBoxContent content, string strYes, CallBKWithData yesCallback, object yesData, string strNo, CallBKWithData noCallback, object noData)
    {
        TipsBoxWithData tipsBox = new TipsBoxWithData(content, strYes, yesCallback, yesData, strNo, noCallback, noData);
        m_TipsBoxStack.Push(tipsBox);
        HandleTips();
    }

    private void HideAllBox()
    {
        while (m_TipsBoxStack.Count > 0)
        {
            // Runs the cancel handlers newest first, so OK-mode entries get their OK callback and
            // Yes/No entries their No callback.
            var tipBox = m_TipsBoxStack.Pop();
            tipBox.TipsBoxOnCancel();
        }

        // Hides the area directly once the stack is empty, instead of going through HandleTips.
        SetViewVisible(false);
    }
    #endregion

    #region inner

    private void SetViewVisible(bool isVisible)
    {
        if (isVisible)
        {
            m_IsAttach = true;
            // Runs on every show, including when one box replaces another on screen.
            CommonUI.Instance.ItemDetailView.AttachTo(transform, false);
            m_BoxArea.SetActive(true);
        }
        else
        {
            if (m_IsAttach)
            {
                CommonUI.Instance.ItemDetailView.Free();
                m_IsAttach = false;
            }
            m_BoxArea.SetActive(false);
        }

    }

    private void SetTipsBox(TipsBoxElem tipsBox)
    {
        m_TipsLabel.text = tipsBox.m_Content.Tip;

        // A null or empty title falls back to the TipsBox_SystemTipsTitle tip text.
        m_TitleLabel.text = string.IsNullOrEmpty(tipsBox.m_Content.Title) ? SystemTips.GetTipsContent("TipsBox_SystemTipsTitle") : tipsBox.m_Content.Title;

        List<CommonItemInfo> itemList = tipsBox.m_Content.ItemList;
        if (itemList != null && itemList.Count > 0)
        {
            Vector2 sizeOfScrollRect = m_ScrollRectTransform.sizeDelta;
            HorizontalLayoutGroup itemLayout = m_ItemParent.GetComponent<HorizontalLayoutGroup>();
            float spacing = itemLayout.spacing;
            // Up to four items, the scroll area fits them exactly at 75 units each plus spacing
            // between them. Example: 3 items with spacing 10 give 2*10 + 3*75 = 245. Five or more
            // use a fixed width of 370.
            if (itemList.Count <= 4)
            {
                sizeOfScrollRect.x = (itemList.Count - 1) * spacing + itemList.Count * 75;
            }
            else
            {
                sizeOfScrollRect.x = 370;
            }
            m_ScrollRectTransform.sizeDelta = sizeOfScrollRect;
            for (int i = 0; i < itemList.Count; ++i)
            {
                CommonItemBrief item = null;
                // Reuses a pooled view when one exists; otherwise it clones the prefab under
                // m_ItemParent and adds it to the pool.
                if (i < m_ItemList.Count)
                {
                    item = m_ItemList[i];
                }
                else
                {
                    GameObject itemGoTmp = (GameObject)Instantiate(m_GlobalItemPreb);
                    itemGoTmp.transform.SetParent(m_ItemParent.transform);
                    itemGoTmp.transform.localPosition = Vector3.zero;
                    itemGoTmp.transform.localScale = Vector3.one;
                    CommonItemBrief itemTmp = itemGoTmp.GetComponent<CommonItemBrief>();
                    m_ItemList.Add(itemTmp);
                    item = itemTmp;
                }

                item.InitItem(itemList[i], false, false);
                item.SetViewVisible(true);
            }

            // Taller content leaves room for the item row.
            Vector2 sizeOfContent = m_ContentTransform.sizeDelta;
            sizeOfContent.y = m_HasItemsHight;
            m_ContentTransform.sizeDelta = sizeOfContent;
        }
        else
        {
            Vector2 sizeOfContent = m_ContentTransform.sizeDelta;
            sizeOfContent.y = m_NoItemsHight;
            m_ContentTransform.sizeDelta = sizeOfContent;
        }

        // Only the buttons for the entry's mode are shown.
        if (tipsBox.m_bOkMode)
        {
            m_OkButton.gameObject.SetActive(true);
            m_YesButton.gameObject.SetActive(false);
            m_NoButton.gameObject.SetActive(false);
            m_OKLabel.text = tipsBox.m_strOK;
        }
        else
        {
            m_OkButton.gameObject.SetActive(false);
            m_YesButton.gameObject.SetActive(true);
            m_NoButton.gameObject.SetActive(true);
            m_YesLabel.text = tipsBox.m_strYes;
            // Entries built without a No label fall back to the All_Cancel tip text.
            if (!string.IsNullOrEmpty(tipsBox.m_strNo))
            {
                m_NoLabel.text = tipsBox.m_strNo;
            }
            else
            {
                m_NoLabel.text = SystemTips.GetTipsContent("All_Cancel");
            }
        }
    }

    private void HandleTips()
    {
        // Hides every pooled item view first, so a box with fewer items shows nothing left over
        // from an earlier one.
        for (int i = 0; i < m_ItemList.Count; ++i)
        {
            m_ItemList[i].gameObject.SetActive(false);
        }

        if (m_TipsBoxStack.Count > 0)
        {
            // Renders the top entry, so pushing a new box and popping one both redraw from the
            // stack.
            SetViewVisible(true);
            TipsBoxElem tipsBox = m_TipsBoxStack.Peek();
            SetTipsBox(tipsBox);

        }
        else
        {
            SetViewVisible(false);
        }
    }

    /// <summary>
    /// Unlike the tip strip, boxes are blocked only in the dance scene, and a blocked request is
    /// discarded rather than queued.
    /// </summary>
    private bool CanShowView()
    {
        switch (GlobalDefine.s_CurPlayerLocation)
        {
            case EPlayerLocation.DANCESCENE:
                return false;
            default:
                return true;
        }
    }
    #endregion

    #region on button click
    public void OnClickOK()
    {
        // Pops before running the callback, so a callback that opens a new box pushes it on top,
        // and the HandleTips below then shows that box.
        if (m_TipsBoxStack.Count > 0)
        {
            var tipBox = m_TipsBoxStack.Pop();
            tipBox.TipsBoxOnOK();
        }
        // Also runs with an empty stack, which hides the box area.
        HandleTips();

    }

    public void OnClickYes()
    {
        if (m_TipsBoxStack.Count > 0)
        {
            var tipBox = m_TipsBoxStack.Pop();
            tipBox.TipsBoxOnYes();
        }
        HandleTips();
    }

    public void OnClickNo()
    {

        if (m_TipsBoxStack.Count > 0)
        {
            var tipBox = m_TipsBoxStack.Pop();
            tipBox.TipsBoxOnNO();
        }
        HandleTips();

    }

    public void OnClickCancel()
    {
        if (m_TipsBoxStack.Count > 0)
        {
            var tipBox = m_TipsBoxStack.Pop();
            // Same cancel path as HideAllTipsBox, applied to the top entry only.
            tipBox.TipsBoxOnCancel();
        }

        HandleTips();
    }
    #endregion
}
