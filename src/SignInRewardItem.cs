/*
 * Shows one day's sign-in reward: the item chosen by the player's sex, a double-reward label
 * chosen by condition type, and, once a sign-in record exists, its date and mood icon.
 * RefreshUI(SignInReward) hides the mood image, so it has to run before RefreshUI(SignInRecord),
 * which can turn it back on. The mood icon loads through a coroutine whose atlas loader
 * ReleaseAtlas later frees.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Protocols;
using StaticData;

public class SignInRewardItem : CommonItemBrief
{
    [SerializeField]
    private Image m_MoodImg;
    [SerializeField]
    private Text m_DoubleTxt;
    [SerializeField]
    private Image m_DoubleImg;
    [SerializeField]
    private RectTransform m_NormalBg;
    [SerializeField]
    private RectTransform m_SignInedBg;
    [SerializeField]
    private RectTransform m_HighlightAttachPoint;
    [SerializeField]
    private Sprite[] m_DoubleImgs;
    [SerializeField]
    private Text m_DateTxt;

    /// <summary>
    /// Holds the mood atlas loader once LoadMoodIcon has a ready atlas, so ReleaseAtlas can free
    /// it; null before that and after each release.
    /// </summary>
    AtlasLoader m_MoodAtlasLoader;
    SignInReward m_SignInReward;
    SignInRecord m_SignInRecord;

    #region override

    void OnDestroy()
    {
        ReleaseAtlas();
    }
    /// <summary>
    /// Releases the base item's atlases first, then the mood atlas; nulling the loader makes a
    /// second call, such as OnDestroy after an explicit release, skip the mood part.
    /// </summary>
    public override void ReleaseAtlas()
    {
        base.ReleaseAtlas();
        if (m_MoodAtlasLoader != null)
        {
            m_MoodAtlasLoader.ReleaseAtlas();
            m_MoodAtlasLoader = null;
        }
    }
    #endregion

    public SignInReward SignInReward
    {
        get
        {
            return m_SignInReward;
        }
    }

    /// <summary>
    /// 刷新UI
    /// </summary>
    /// <param name="reward">签到奖励</param>
    public void RefreshUI(SignInReward reward)
    {
        m_SignInReward = reward;
        // Any sex other than Male takes FemaleItemId.
        int itemId = GamePlayer.MainPlayer.PlayerAttr.AttrData.Sex == ESex.Male
            ? reward.MaleItemId : reward.FemaleItemId;
        var info = new CommonItemInfo()
        {
            ItemId = itemId,
            Count = reward.ItemCount,
            LeftTime = reward.ItemTime,
        };
        // 正常奖励显示
        base.InitItem(info, true, true);

        // 双倍奖励显示(双倍的奖励都显示，不管玩家是否满足条件)
        m_MoodImg.gameObject.SetActive(false);
        // DoubleDate shares the no-double branch, so it shows no text or badge; m_DoubleImgs needs
        // at least three sprites: VIP uses index 0, Couple and Married share index 1, and
        // DanceGroup uses index 2.
        switch ((EDoubleCondType)reward.DoubleCondType)
        {
            case EDoubleCondType.None: // 无双倍
            case EDoubleCondType.DoubleDate:
                m_DoubleTxt.gameObject.SetActive(false);
                m_DoubleImg.gameObject.SetActive(false);
                break;
            case EDoubleCondType.VIP:
                m_DoubleTxt.gameObject.SetActive(true);
                // The VIP tip gets DoubleCondValue as its only argument, so a value of 3 is passed
                // as "3".
                m_DoubleTxt.text = SystemTips.GetTipsContent("SignIn_VipDouble", new string[]{ string.Empty + reward.DoubleCondValue});
                m_DoubleImg.gameObject.SetActive(true);
                m_DoubleImg.sprite = m_DoubleImgs[0];
                break;
            case EDoubleCondType.Couple:
                m_DoubleTxt.gameObject.SetActive(true);
                m_DoubleTxt.text = SystemTips.GetTipsContent("SignIn_CoupleDouble");
                m_DoubleImg.gameObject.SetActive(true);
                m_DoubleImg.sprite = m_DoubleImgs[1];
                break;
            case EDoubleCondType.Married:
                m_DoubleTxt.gameObject.SetActive(true);
                m_DoubleTxt.text = SystemTips.GetTipsContent("SignIn_MarriedDouble");
                m_DoubleImg.gameObject.SetActive(true);
                m_DoubleImg.sprite = m_DoubleImgs[1];
                break;
            case EDoubleCondType.DanceGroup:
                m_DoubleTxt.gameObject.SetActive(true);
                m_DoubleTxt.text = SystemTips.GetTipsContent("SignIn_DanceGroupDouble");
                m_DoubleImg.gameObject.SetActive(true);
                m_DoubleImg.sprite = m_DoubleImgs[2];
                break;
            default :
                m_DoubleTxt.gameObject.SetActive(false);
                m_DoubleImg.gameObject.SetActive(false);
                break;
        }
        
        // 背景显示
        m_NormalBg.gameObject.SetActive(true);
        // Resets to the normal background; RefreshUI(SignInRecord) turns the signed-in background
        // on afterwards.
        m_SignInedBg.gameObject.SetActive(false);
    }

    /// <summary>
    /// 刷新UI
    /// </summary>
    /// <param name="record">签到记录</param>
    public void RefreshUI(SignInRecord record)
    {
        m_SignInRecord = record;
        // 日期
        m_DateTxt.gameObject.SetActive(true);
        // "d" formats the record time as a short date in the current culture.
        m_DateTxt.text = record.time.ToString("d");
        // 表情
        if (m_SignInRecord.moodId != 0)
        {
            m_MoodImg.gameObject.SetActive(true);
            // The coroutine runs on GameMain.maingame rather than on this component, and it reads
            // m_SignInRecord only after the atlas is ready, so a newer record set in the meantime
            // decides which icon is shown.
            GameMain.maingame.StartCoroutine(LoadMoodIcon());
        }
        else
        {
            m_MoodImg.gameObject.SetActive(false);
        }
        // 背景
        m_SignInedBg.gameObject.SetActive(true);
    }

    /// <summary>
    /// 领奖高亮
    /// </summary>
    public void AttachHighlight(GameObject go)
    {
        // Re-parents the given highlight object under this item's attach point, zeroing its local
        // position and resetting its scale to one.
        go.transform.SetParent(m_HighlightAttachPoint);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.SetActive(true);
    }
    /// <summary>
    /// 加载心情表情图标
    /// </summary>
    IEnumerator LoadMoodIcon()
    {
        // Polls AssetReady once per frame; the icon name comes from the SignInMoodStaticData row
        // whose id is the record's moodId, and a missing sprite only logs an error, leaving the
        // image's previous sprite in place.
        AtlasLoader loader = AtlasLoader.LoadAtlas("biaoqing");
        // 等待资源包加载完成
        while (!loader.AssetReady)
        {
            yield return null;
        }
        if (loader != null)
        {
            m_MoodAtlasLoader = loader;
            SignInMoodStaticData data = StaticDataVisitor.Instance.GetDataById<SignInMoodStaticData>(
                m_SignInRecord.moodId);
            Sprite spr = loader.GetSprite(data.Icon);
            if (spr != null)
            {
                m_MoodImg.sprite = spr;
            }
            else
            {
                Debug.LogError("have not find the atlas:" + data.Icon + " from biaoqing.ats");
            }
        }
    }
}
