/*
 * Renders one activity tab: its name, category badge, status label, reward red dot, and an icon
 * taken from an atlas. InitTab fills the tab from the activity's status and static data and starts
 * loading the icon atlas. Update then polls each frame until the atlas is ready and sets the
 * sprite once. Clicking the tab hands its activity id to the owning ActivityTabGroup, which marks
 * it selected. Hiding the tab releases its atlas, so a reused tab loads afresh.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ActivityTab : MonoBehaviour
{
    [SerializeField]
    private Image m_IconImage;
    [SerializeField]
    private Text m_NameText;
    [SerializeField]
    private Image m_SelectedImage;
    [SerializeField]
    private GameObject m_RedPoint;
    [SerializeField]
    private Button m_Btn;
    [SerializeField]
    private Image m_CategoryImg;
    [SerializeField]
    private Sprite[] m_CategoryImgArr;

    [SerializeField]
    private Sprite[] m_StatuSprites;
    [SerializeField]
    private Text m_StatusText;
    [SerializeField]
    private Image m_StatusImage;

    private ActivityTabGroup m_TabGroup;
    private Protocols.PlayerActivityStatus m_ActivityInfo;

    private bool m_IsSelected;
    public bool IsSelected
    {
        get
        {
            return m_IsSelected;
        }
        // A selected tab's button is made non-interactable, so clicking the current tab again does
        // nothing.
        set
        {
            m_IsSelected = value;
            m_Btn.interactable = !value;
            m_SelectedImage.gameObject.SetActive(m_IsSelected);
        }
    }

    private AtlasLoader m_AtlasLoader;
    /// <summary>
    /// False until Update has handled the current atlas; InitTab and hiding reset it so the icon is
    /// looked up again.
    /// </summary>
    private bool m_IconSet = false;
    private string m_IconName;

    /// <summary>
    /// Nothing is set up unless static data exists for the activity. In that case the enumerator
    /// ends without yielding and the tab keeps its previous look. ActivityTabGroup steps it, and
    /// its body only starts on the first MoveNext.
    /// </summary>
    public IEnumerator InitTab(
            Protocols.PlayerActivityStatus activityInfo, 
            ActivityTabGroup tabGroup)
    {
        m_ActivityInfo = activityInfo;
        m_TabGroup = tabGroup;

        StaticData.ActivityStaticData activityStaticData =
            ActivityLogic.Instance.GetActivityData().GetActivityStaticDataById(activityInfo.activityId);
        if (activityStaticData != null)
        {
            // The new atlas is requested before the previous loader is released. Without both an
            // icon path and a name no loader is kept, so Update never sets an icon and it stays
            // hidden.
            AtlasLoader preLoader = m_AtlasLoader;
            m_AtlasLoader = null;
            if (!string.IsNullOrEmpty(activityInfo.SmallIconPath)&&
                !string.IsNullOrEmpty(activityInfo.SmallIconName))
            {
                m_AtlasLoader = AtlasLoader.LoadAtlas(activityInfo.SmallIconPath);
                m_IconName = activityInfo.SmallIconName;
            }
            if (preLoader != null)
            {
                preLoader.ReleaseAtlas();
            }

            // Hides the old icon until Update finds the sprite in the new atlas.
            m_IconImage.gameObject.SetActive(false);
            m_IconSet = false;

            m_NameText.text = activityStaticData.ActivityName;          

            RefreshAvailableRewardStatus();


            // Category is stored as a numeric string; int.Parse throws if it is not a number.
            Sprite category = GetSpriteOfCategory((EActivityCategory)int.Parse(activityStaticData.Category));
            if (category != null)
            {
                m_CategoryImg.sprite = category;
                m_CategoryImg.gameObject.SetActive(true);
            }
            else
            {
                m_CategoryImg.gameObject.SetActive(false);
            }
           
            // Opening activities show the first status sprite, while unopened and closed ones show
            // a tip text instead. Any other status clears the text and leaves the status image as
            // it was.
            switch (activityInfo.activityStatus)
            {
                case Protocols.ACTIVITY_STATUS_TYPE.UNOPENED:
                    m_StatusText.text = SystemTips.GetTipsContent("Activity_OpeningSoon");
                    m_StatusImage.gameObject.SetActive(false);
                    break;
                case Protocols.ACTIVITY_STATUS_TYPE.OPENING:
                    m_StatusText.text = string.Empty;
                    m_StatusImage.gameObject.SetActive(true);
                    m_StatusImage.sprite = m_StatuSprites[0];
                    break;
                case Protocols.ACTIVITY_STATUS_TYPE.CLOSED:
                    m_StatusText.text =SystemTips.GetTipsContent("Activity_CloseSoon");
                    m_StatusImage.gameObject.SetActive(false);
                    break;
                default:
                    m_StatusText.text = string.Empty;
                    break;
            }

            IsSelected = false;
            SetViewVisible(true);

            yield return null;
        }
    }

    public void SetViewVisible(bool flag)
    {
        gameObject.SetActive(flag);

        if (!flag)
        {
            IsSelected = false;

            // Releasing the atlas and clearing m_IconSet lets a reused tab load its icon again
            // through InitTab and Update.
            if (m_AtlasLoader != null)
            {
                m_AtlasLoader.ReleaseAtlas();
                m_AtlasLoader = null; 
                m_IconSet = false;
            }
        }
    }

    public bool IsViewVisible()
    {
        return gameObject.activeSelf;
    }

    public void RefreshAvailableRewardStatus()
    {
        bool hasAvailabelReward =
            ActivityLogic.Instance.GetActivityData().HasAvailableRewardsOfActivity(m_ActivityInfo.activityId);
        m_RedPoint.SetActive(hasAvailabelReward);
        
    }

    public Protocols.PlayerActivityStatus GetActivityInfo()
    {
        return m_ActivityInfo;
    }

    #region Event response methods
    public void OnClick()
    {
        // The group tells ActivityContent about the selection and updates the selected state of
        // every tab.
        m_TabGroup.OnSelectActivity(m_ActivityInfo.activityId);
    }

    #endregion

    #region Monobehavior events
    void Update()
    {
        // Polls once per frame until the atlas is ready, then looks up the sprite once. m_IconSet
        // is set even when the sprite is missing, so the error is logged only once.
        if (!m_IconSet)
        {
            if (m_AtlasLoader != null)
            {
                if (m_AtlasLoader.AssetReady)
                {
                    Sprite sp = m_AtlasLoader.GetSprite(m_IconName);
                    if (sp != null)
                    {
                        m_IconImage.sprite = sp;
                        m_IconImage.gameObject.SetActive(true);
                    }
                    else
                    {
                        m_IconImage.gameObject.SetActive(false);
                        Debug.LogError(m_IconName + " is not exist in atlas:" + m_AtlasLoader.AtlasName);
                    }
                    m_IconSet = true;
                }
            }
        }
    }


    #endregion
    /// <summary>
    /// Only New and Hot map to a sprite name, which is matched against the sprites' asset names.
    /// Any other category, or a name not found in m_CategoryImgArr, returns null and the badge is
    /// hidden.
    /// </summary>
    private Sprite GetSpriteOfCategory(EActivityCategory category)
    {
        string _categoryName = string.Empty;
        switch (category)
        {                
            case EActivityCategory.New:
                _categoryName = "icon_new";
		break;
            case EActivityCategory.Hot:
                _categoryName = "icon_hot";
		break;
        }

        if (!string.IsNullOrEmpty(_categoryName))
        {
            for (int i = 0; i < m_CategoryImgArr.Length; ++i)
            {
                if (m_CategoryImgArr[i].name
                    .Equals(_categoryName))
                {
                    return m_CategoryImgArr[i];
                }
            }
        }
        return null;
    }
}
