/*
 * Shows the moods from the mood static table as choices and, on confirm, sends the sign-in request
 * and the set-mood request together for the current month. Mood items are pooled: each opening
 * grows the pool to the table's row count, hides any extra items and refreshes the visible ones
 * with ids from 1 upward. All items share one toggle group. Checking any item fires the guide step
 * that points at the confirm button.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using StaticData;
using Protocols;

public class MoodBoard : MonoBehaviour
{
    [SerializeField]
    private ToggleGroup m_ToggleGroup;
    [SerializeField]
    private Button m_ConfirmBtn;
    [SerializeField]
    private MoodItem m_MoodItemPrefab;
    [SerializeField]
    private RectTransform m_MoodItemContainer;
    [SerializeField]
    private RectTransform m_MoodItemContainerMask;

    /// <summary>
    /// Row count of the mood table at the last opening; only the first MoodNum pooled items are
    /// shown.
    /// </summary>
    private int MoodNum;

    private List<MoodItem> m_MoodItems = new List<MoodItem>();

    public RectTransform ConfirmBtn
    {
        get { return m_ConfirmBtn.GetComponent<RectTransform>(); }
    }

    public RectTransform MoodItemContainerMask
    {
        get
        {
            return m_MoodItemContainerMask;
        }
    }

    public void OnClickConfirmBtn()
    {
        // The first item whose toggle is on is used. If the loop reaches the last item and none is
        // on, a tip asks the player to choose. With an empty pool nothing happens.
        for (int i = 0; i < m_MoodItems.Count; i++)
        {
            if (m_MoodItems[i].Toggle.isOn)
            {
                SignInReq reqOne = new SignInReq();
                reqOne.month = SignInData.Instance.Month;

                SetSignInMoodReq reqTwo = new SetSignInMoodReq();
                reqTwo.month = SignInData.Instance.Month;
                reqTwo.moodId = m_MoodItems[i].MoodId;

                // Sign-in goes out before the mood request. The wait covers both responses, so the
                // board can close as soon as both requests are sent.
                ClientNet.SendMessage(reqOne);
                ClientNet.SendMessage(reqTwo);
                NetWaitControl.StartWaiting(new ProtoID[] { ProtoID.CMD_SIGNIN_SET_SIGN_IN_MOOD_RSP, ProtoID.CMD_SIGNIN_SIGN_IN_RSP }, true);

                SetViewVisible(false);

                break;
            }else if(i == m_MoodItems.Count - 1 && m_MoodItems[i].Toggle.isOn == false)
            {
                CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent("SignIn_SetMood"), false);
            }
        }
    }

    public void OnClickCloseBtn()
    {
        SetViewVisible(false);
    }

    public void SetViewVisible(bool flag)
    {
        if (flag)
        {
            CheckCreateMoodItem();
            m_ToggleGroup.SetAllTogglesOff();

            // Confirm can be used only while no mood is set (MoodId 0). In that case every visible
            // toggle is also cleared.
            m_ConfirmBtn.interactable = (SignInData.Instance.MoodId == 0 ? true : false);
            if (SignInData.Instance.MoodId == 0)
            {
                for (int i = 0; i < MoodNum; ++i)
                {
                    m_MoodItems[i].Toggle.isOn = false;
                }
            }
        }

        gameObject.SetActive(flag);
    }
   
    private void CheckCreateMoodItem()
    {
        // Items already in the pool are kept; only indexes from the current count up to MoodNum
        // are created. For example, 3 pooled items and 5 rows create two new ones, while 5 pooled
        // items and 3 rows create none and hide the last two.
        int iPrefabID = m_MoodItems.Count;
        MoodNum = StaticData.StaticDataVisitor.Instance.GetCount(typeof(SignInMoodStaticData));
        for (int i = iPrefabID; i < MoodNum; i++)
        {
            GameObject go = GameObject.Instantiate(m_MoodItemPrefab.gameObject) as GameObject;
            go.transform.SetParent(m_MoodItemContainer);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;

            MoodItem item = go.GetComponent<MoodItem>();
            item.OnValueChangeAction = OnMoodItemChecked;
            item.ToggleGroup = m_ToggleGroup;

            m_MoodItems.Add(item);
        }

        for (int i = m_MoodItems.Count - 1; i >= MoodNum; --i)
        {
            m_MoodItems[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < MoodNum; ++i)
        {
            // Item i shows the row with id i + 1, so rows are read by ids 1 to MoodNum. An item
            // that gets no row hides itself in RefreshUI.
            m_MoodItems[i].RefreshUI(StaticData.StaticDataVisitor.Instance.GetDataById<SignInMoodStaticData>(i + 1));
            m_MoodItems[i].gameObject.SetActive(true);
        }
    }

    private void OnMoodItemChecked(bool isChecked)
    {
        if (isChecked)
        {
            GuideData.Instance.Trigger(EGuideStep.SignIn_ConfirmSignIn);
        }
    }
}
