/*
 * Builds the floating name plate of one GamePlayer from its attribute data, using sprites and
 * TextMeshes for VIP level, name, level, dance group, couple, wedding role and team. OwnPlayer
 * must be set before any setter runs. SetPlayerTitle lays out the first row and calls
 * SetDanceGroupTitle for the second, and it hides the wedding and team labels that
 * SetWeddingStatusTitle and SetTeamStatusTitle show separately. Element widths are measured
 * through InverseTransformBounds, scaled by each element's local scale, and used to place elements
 * side by side from an anchor at the local origin. Start shrinks the whole plate, a little more
 * when IsBoy is true.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 玩家个人称号
/// </summary>
public class PlayerTitle : MonoBehaviour 
{
	/// <summary>
	/// Every setter builds a fresh material from this shader and uses the font's atlas texture as
	/// _MainTex.
	/// </summary>
	[SerializeField]
	Shader				m_3DTextShader;
	
	[SerializeField]
	Font				m_Font;
	
	[SerializeField]
	SpriteRenderer		m_GuildIconSprite;
	
	[SerializeField]
	TextMesh		    m_GuildNameTxt;
	
	[SerializeField]
	SpriteRenderer		m_MomoSprite;
	
	/// <summary>
	/// Needs at least two entries: index 0 is used for MMVIPLevel 1 or 2, and index 1 for any other
	/// level.
	/// </summary>
	[SerializeField]
	Sprite[]			m_MomoSpriteArr;
	
	[SerializeField]
	TextMesh		    m_PlayerNameTxt;
	
	[SerializeField]
	TextMesh		    m_PlayerLevelTxt;
	
	[SerializeField]
	SpriteRenderer		m_TeamImgRenderer;
	
	[SerializeField]
	SpriteRenderer		m_VipLevelSprite;
	
	[SerializeField]
	TextMesh			m_WeddingStatusTxt;
	
	/// <summary>
	/// Indexed by DanceGroupBadgeIndex - 1, floored at 0.
	/// </summary>
	[SerializeField]
    Sprite[]            m_GuildIconSprites;
	
	/// <summary>
	/// Index 0 is used for Team1 and index 1 for Team2.
	/// </summary>
	[SerializeField]
	Sprite[]			m_TeamSprites;
	
	[SerializeField]
	TextMesh			m_LoverNameTxt;

    [SerializeField]
    TextMesh            m_CoupleLevelTxt;
	
	[SerializeField]
	SpriteRenderer		m_LoveIcon;

    /// <summary>
    /// Shifted horizontally by SetPlayerTitle once the widths of the first row are known.
    /// </summary>
    [SerializeField]
    Transform            m_Row1;
	
	/// <summary>
	/// Shifted horizontally by SetDanceGroupTitle in the same way as m_Row1.
	/// </summary>
	[SerializeField]
    Transform            m_Row2;

    /// <summary>
    /// Font sizes for wedding role titles: 90 for bride and groom, 85 for bridesmaid and groomsman,
    /// and 80 as the starting value.
    /// </summary>
    readonly int m_LargeSize = 90;
	readonly int m_BigSize = 85;
	readonly int m_NormalSize = 80;

    /// <summary>
    /// Must be assigned before any setter is called; Start also reads it.
    /// </summary>
    public GamePlayer OwnPlayer { get; set; }
	
	/// <summary>
	/// 设置玩家3D标题
	/// </summary>
	public void SetPlayerTitle()
	{
		// Stays zero for non-VIP players, so the name's right edge then sits at the origin.
		Vector3 vipLevelSpriteSize = Vector3.zero;
		
		if(OwnPlayer.PlayerAttr.AttrData.IsVip)
		{
			//显示VIP等级标签
			m_VipLevelSprite.sprite = CommonUI.Instance.GetVipSmallSprite(OwnPlayer.PlayerAttr.AttrData.IsVip, OwnPlayer.PlayerAttr.AttrData.VipLevel);
			m_VipLevelSprite.gameObject.SetActive(true);
				
			// The bounds size is in the sprite's own local units. Multiplying by localScale
			// converts it to the parent's units used for positioning, and z is dropped.
			vipLevelSpriteSize = InverseTransformBounds (m_VipLevelSprite.transform, m_VipLevelSprite.renderer.bounds).size;
			vipLevelSpriteSize = new Vector3(vipLevelSpriteSize.x * m_VipLevelSprite.transform.localScale.x, 
				                             vipLevelSpriteSize.y * m_VipLevelSprite.transform.localScale.y, 0);

            // The VIP sprite is the anchor at x = 0: the name and level extend to its left, and
            // the m_MomoSprite badge to its right.
            m_VipLevelSprite.transform.localPosition = Vector3.zero;
			
			
		}
		else
		{
            m_VipLevelSprite.transform.localPosition = Vector3.zero;
			m_VipLevelSprite.gameObject.SetActive(false);
		}
		
	
		//显示玩家名字标签
		m_Font.RequestCharactersInTexture(OwnPlayer.PlayerAttr.AttrData.Name);	
		
		// Glyphs were requested just before this, so the font texture already holds the name's
		// characters when it is copied into the new material. A new material is created on every
		// call.
		Material mat = new Material(m_3DTextShader);
		mat.SetTexture("_MainTex", m_Font.material.mainTexture);
		m_PlayerNameTxt.GetComponent<MeshRenderer>().material = mat;		
		m_PlayerNameTxt.text = OwnPlayer.PlayerAttr.AttrData.Name;
		
        // The main role's name is yellow and all others are white. The colour is set on both the
        // TextMesh and the material's _Color.
        if (OwnPlayer.IsMainRole)
        {
            m_PlayerNameTxt.color = Color.yellow;
            mat.SetColor("_Color", Color.yellow);
        }
        else 
        {
            m_PlayerNameTxt.color = Color.white;
            mat.SetColor("_Color", Color.white);
        }
        
        m_PlayerNameTxt.gameObject.SetActive(true);
		
		Vector3 playerTitleSize = InverseTransformBounds (m_PlayerNameTxt.transform, m_PlayerNameTxt.renderer.bounds).size;	
		playerTitleSize = new Vector3(playerTitleSize.x * m_PlayerNameTxt.transform.localScale.x, 
				                         playerTitleSize.y * m_PlayerNameTxt.transform.localScale.y, 0);
		
        // Places the name's centre half its own width plus half the VIP width to the left of the
        // VIP sprite. Example: a VIP width of 0.2 and a name width of 1.0 put the name at x =
        // -(0.1 + 0.5) = -0.6.
        m_PlayerNameTxt.transform.localPosition = m_VipLevelSprite.transform.localPosition - new Vector3(vipLevelSpriteSize.x / 2 + playerTitleSize.x / 2, 0, 0);
		
		
		//显示舞团
		SetDanceGroupTitle();

        //显示玩家等级标签
        m_Font.RequestCharactersInTexture("LV." + OwnPlayer.PlayerAttr.AttrData.Level);
        // The level label is always yellow. The glyphs requested above omit the leading space of
        // the displayed text.
        Material playerLevelMat = new Material(m_3DTextShader);
        playerLevelMat.SetTexture("_MainTex", m_Font.material.mainTexture);
        playerLevelMat.SetColor("_Color", Color.yellow);
        m_PlayerLevelTxt.GetComponent<MeshRenderer>().material = playerLevelMat;
        m_PlayerLevelTxt.text = " LV." + OwnPlayer.PlayerAttr.AttrData.Level;
        m_PlayerLevelTxt.gameObject.SetActive(true);

        Vector3 playerLvlSpriteSize = InverseTransformBounds(m_PlayerLevelTxt.transform, m_PlayerLevelTxt.renderer.bounds).size;
        playerLvlSpriteSize = new Vector3(playerLvlSpriteSize.x * m_PlayerLevelTxt.transform.localScale.x,
                                         playerLvlSpriteSize.y * m_PlayerLevelTxt.transform.localScale.y, 0);

        // Continuing the example, a level width of 0.4 gives x = -0.6 - (0.5 + 0.2 + 0.015) =
        // -1.315. The 0.015 is a gap between the name and the level.
        m_PlayerLevelTxt.transform.localPosition = m_PlayerNameTxt.transform.localPosition - new Vector3(playerTitleSize.x / 2 + playerLvlSpriteSize.x / 2 + 0.015f, 0, 0);

        // With the example widths, row1Length = 0.2 + 1.0 + 0.4 + 0.015 = 1.615, and Row1 moves to
        // x = 0.1 - 0.8075 = -0.7075. The m_MomoSprite badge is not counted in this length.
        float row1Length = vipLevelSpriteSize.x + playerTitleSize.x + playerLvlSpriteSize.x + 0.015f;
        m_Row1.transform.localPosition = new Vector3(vipLevelSpriteSize.x / 2 - row1Length / 2, m_Row1.transform.localPosition.y, 0);

		
		//显示玩家MOMO会员标签
		Vector3 momoSpriteSize = Vector3.zero;
		
		// Shown only for the main role, and read from the login data rather than from OwnPlayer.
		if(OwnPlayer.IsMainRole && LoginLogic.loginLogic.MMUseData.IsMMVIP)
		{
			if(LoginLogic.loginLogic.MMUseData.MMVIPLevel == 1 || LoginLogic.loginLogic.MMUseData.MMVIPLevel == 2)
			{
				m_MomoSprite.sprite = m_MomoSpriteArr[0];
			}
			else
			{
				m_MomoSprite.sprite = m_MomoSpriteArr[1];
			}
		
			m_MomoSprite.gameObject.SetActive(true);
			
			momoSpriteSize = InverseTransformBounds (m_MomoSprite.transform, m_MomoSprite.renderer.bounds).size;
			momoSpriteSize = new Vector3(momoSpriteSize.x * m_MomoSprite.transform.localScale.x, 
				                             momoSpriteSize.y * m_MomoSprite.transform.localScale.y, 0);
			
			// Placed to the right of the VIP sprite, mirroring how the name is placed to its left.
			m_MomoSprite.transform.localPosition = m_VipLevelSprite.transform.localPosition + new Vector3(vipLevelSpriteSize.x / 2 + momoSpriteSize.x / 2, 0, 0);
		}
		else
		{
			m_MomoSprite.gameObject.SetActive(false);
		}
		
		
		//显示玩家婚礼状态
		m_WeddingStatusTxt.gameObject.SetActive(false);
		
		
		//显示玩家阵营
		m_TeamImgRenderer.gameObject.SetActive(false);		
		
	}
	
	/// <summary>
	/// 设置舞团标题
	/// </summary>
    public void SetDanceGroupTitle()
    {
        //显示玩家当前所属舞团称号
        if (OwnPlayer.PlayerAttr.AttrData.HasDanceGroup())
        {
            m_GuildIconSprite.gameObject.SetActive(true);
            m_GuildNameTxt.gameObject.SetActive(true);

            // Badge index 0 and 1 both select entry 0, and 5 selects entry 4. The index must not
            // exceed the array length.
            m_GuildIconSprite.sprite = m_GuildIconSprites[Mathf.Max(OwnPlayer.PlayerAttr.AttrData.DanceGroupBadgeIndex - 1, 0)];

            Vector3 guildIconSpriteSize = InverseTransformBounds(m_GuildIconSprite.transform, m_GuildIconSprite.renderer.bounds).size;
            guildIconSpriteSize = new Vector3(guildIconSpriteSize.x * m_GuildIconSprite.transform.localScale.x,
                                             guildIconSpriteSize.y * m_GuildIconSprite.transform.localScale.y, 0);

            // The icon is the anchor at x = 0 of the second row, with the group name to its left.
            m_GuildIconSprite.transform.localPosition = Vector3.zero;

            m_Font.RequestCharactersInTexture(OwnPlayer.PlayerAttr.AttrData.DanceGroupName);

            Material mat = new Material(m_3DTextShader);
            mat.SetTexture("_MainTex", m_Font.material.mainTexture);
            m_GuildNameTxt.GetComponent<MeshRenderer>().material = mat;
            m_GuildNameTxt.text = OwnPlayer.PlayerAttr.AttrData.DanceGroupName;
            m_GuildNameTxt.gameObject.SetActive(true);

            m_GuildNameTxt.color = Color.green;
            mat.SetColor("_Color", Color.green);

            Vector3 guildNameSize = InverseTransformBounds(m_GuildNameTxt.transform, m_GuildNameTxt.renderer.bounds).size;

            m_GuildNameTxt.transform.localPosition = m_GuildIconSprite.transform.localPosition - new Vector3(guildIconSpriteSize.x / 2 + guildNameSize.x / 2, 0, 0);


            float row2Length = guildIconSpriteSize.x + guildNameSize.x;
            // Uses the same offset rule as Row1: half the icon width minus half the row length.
            m_Row2.transform.localPosition = new Vector3(guildIconSpriteSize.x / 2 - row2Length / 2, m_Row2.transform.localPosition.y, 0);
        }
        else
        {
            m_GuildIconSprite.gameObject.SetActive(false);
            m_GuildNameTxt.gameObject.SetActive(false);
        }
    }
	
	
	/// <summary>
	/// 设置情侣标题
	/// </summary>
	
	public void SetCoupleTitle()
	{
		// Any nonzero CoupleId shows the couple row. The lover name and level are fixed texts
		// here, not read from player data.
		if(OwnPlayer.PlayerAttr.AttrData.CoupleId != 0)
		{
            m_CoupleLevelTxt.gameObject.SetActive(true);
            m_LoveIcon.gameObject.SetActive(true);
            m_LoverNameTxt.gameObject.SetActive(true);
            
            m_Font.RequestCharactersInTexture("我的情侣我的情侣");

            Material mat = new Material(m_3DTextShader);
            mat.SetTexture("_MainTex", m_Font.material.mainTexture);
            m_LoverNameTxt.GetComponent<MeshRenderer>().material = mat;
            m_LoverNameTxt.text = "我的情侣我的情侣";
            m_LoverNameTxt.gameObject.SetActive(true);

            m_LoverNameTxt.color = new Color(254f/255f, 0f, 127f/255f);
            mat.SetColor("_Color", new Color(254f / 255f, 0f, 127f / 255f));

            Vector3 guildNameSize = InverseTransformBounds(m_LoverNameTxt.transform, m_LoverNameTxt.renderer.bounds).size;
            guildNameSize = new Vector3(guildNameSize.x * m_LoverNameTxt.transform.localScale.x,
                                         guildNameSize.y * m_LoverNameTxt.transform.localScale.y, 0);

            // The lover name anchors this row at x = 0, with m_LoveIcon placed to its left.
            m_LoverNameTxt.transform.localPosition = Vector3.zero;

            Vector3 playerLvlSpriteSize = InverseTransformBounds(m_LoveIcon.transform, m_LoveIcon.renderer.bounds).size;
            playerLvlSpriteSize = new Vector3(playerLvlSpriteSize.x * m_LoveIcon.transform.localScale.x,
                                             playerLvlSpriteSize.y * m_LoveIcon.transform.localScale.y, 0);

            m_LoveIcon.transform.localPosition = m_LoverNameTxt.transform.localPosition - new Vector3(guildNameSize.x / 2 + playerLvlSpriteSize.x / 2, 0, 0);

            //显示玩家情侣等级标签
            m_Font.RequestCharactersInTexture("Lv.15");

            Material playerLevelMat = new Material(m_3DTextShader);
            playerLevelMat.SetTexture("_MainTex", m_Font.material.mainTexture);
            m_CoupleLevelTxt.GetComponent<MeshRenderer>().material = playerLevelMat;
            m_CoupleLevelTxt.text = "Lv.15";
            m_CoupleLevelTxt.gameObject.SetActive(true);

            m_CoupleLevelTxt.color = new Color(62f / 255f, 213f / 255f, 234f / 255f);
            playerLevelMat.SetColor("_Color", new Color(62f / 255f, 213f / 255f, 234f / 255f));

            Vector3 playerLvlSpriteSize1 = InverseTransformBounds(m_CoupleLevelTxt.transform, m_CoupleLevelTxt.renderer.bounds).size;
            playerLvlSpriteSize1 = new Vector3(playerLvlSpriteSize1.x * m_CoupleLevelTxt.transform.localScale.x,
                                             playerLvlSpriteSize1.y * m_CoupleLevelTxt.transform.localScale.y, 0);

            // The level text's centre lands half its own width to the left of the icon's centre.
            m_CoupleLevelTxt.transform.localPosition = m_LoveIcon.transform.localPosition - new Vector3(playerLvlSpriteSize1.x / 2, 0, 0);
		}
		else
		{
			m_CoupleLevelTxt.gameObject.SetActive(false);
			m_LoveIcon.gameObject.SetActive(false);
            m_LoverNameTxt.gameObject.SetActive(false);
		}
	}


   
    
	/// <summary>
	/// 设置玩家婚礼状态标题
	/// </summary>
	/// <param name="playerStatus">Player status.</param>
	public void SetWeddingStatusTitle(Protocols.EWeddingScenePlayerStatus playerStatus)
	{
		bool isShowTitle = true;
		int statusTitleConvertSize = m_NormalSize;
		
		string weddingStatusTitle = null;
		
		// Bride and Groom get size 90, Bridesmaid and Groomsman get 85, and any other status hides
		// the label.
		switch(playerStatus)
		{
		case Protocols.EWeddingScenePlayerStatus.Bride:
			statusTitleConvertSize = m_LargeSize;
			break;

		case Protocols.EWeddingScenePlayerStatus.Bridesmaid:
			statusTitleConvertSize = m_BigSize;
			break;

		case Protocols.EWeddingScenePlayerStatus.Groom:
			statusTitleConvertSize = m_LargeSize;
			break;

		case Protocols.EWeddingScenePlayerStatus.Groomsman:
			statusTitleConvertSize = m_BigSize;
			break;
			
		default:
		    isShowTitle = false;
			break;
		}
		
		if(isShowTitle)
		{	
			// The tip key is built from the enum name, for example "Wedding_Groom".
			weddingStatusTitle = SystemTips.GetTipsContent("Wedding_" + playerStatus);
			
			m_Font.RequestCharactersInTexture(weddingStatusTitle);

            Material mat = new Material(m_3DTextShader);
            mat.SetTexture("_MainTex", m_Font.material.mainTexture);
            m_WeddingStatusTxt.GetComponent<MeshRenderer>().material = mat;
			
			m_WeddingStatusTxt.text = weddingStatusTitle;
			// Only the text, font size and material change here; position and colour are left as
			// they are.
			m_WeddingStatusTxt.fontSize = statusTitleConvertSize;
			m_WeddingStatusTxt.gameObject.SetActive(true);
		}
		else
		{
			m_WeddingStatusTxt.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// 设置玩家阵营标题
	/// </summary>
	/// <param name="teamId">Team identifier.</param>
	public void SetTeamStatusTitle(Protocols.TeamId teamId)
	{
		bool isShowTitle = true;
		Sprite titleSprite = null;
		
		// None hides the label. A value that matches no case leaves isShowTitle true with a null
		// sprite.
		switch(teamId)
		{
		case Protocols.TeamId.None:
			isShowTitle = false;
			break;
			
		case Protocols.TeamId.Team1:
			titleSprite = m_TeamSprites[0];
			break;
			
		case Protocols.TeamId.Team2:
			titleSprite = m_TeamSprites[1];
			break;
		}
		
		if(isShowTitle)
		{
			m_TeamImgRenderer.sprite = titleSprite;
		}
		
		// Visibility always follows isShowTitle, so a hidden label keeps its previous sprite.
		m_TeamImgRenderer.gameObject.SetActive(isShowTitle);
	}
	
	/// <summary>
	/// 隐藏玩家婚礼状态标题
	/// </summary>
	public void HideWeddingStatusTitle()
	{
		m_WeddingStatusTxt.gameObject.SetActive(false);
	}
	

	/// <summary>
	/// Returns the 8 corners of the box, with x varying slowest and z fastest. When includePosition
	/// is false, the corners are relative to the origin instead of the centre.
	/// </summary>
	List<Vector3> GetCorners (Bounds obj, bool includePosition = true)
    {
        List<Vector3> bounds = new List<Vector3>();

        for (int i = -1; i <= 1; i += 2)
        {
            for (int j = -1; j <= 1; j += 2)
            {
                for (int k = -1; k <= 1; k += 2)
                {
                    bounds.Add((includePosition ? obj.center : Vector3.zero) + new Vector3(obj.size.x / 2 * i, obj.size.y / 2 * j, obj.size.z / 2 * k));
                }
            }
        }
        return bounds;
    }

    /// <summary>
    /// Converts world-space bounds, such as a renderer's, into an axis-aligned box in self's local
    /// space. It transforms all 8 corners and grows a zero-size box that starts at the transformed
    /// centre. Rotation can make the result larger than the object itself.
    /// </summary>
    Bounds InverseTransformBounds (Transform self, Bounds bounds)
    {
        Vector3 localCenter = self.InverseTransformPoint (bounds.center);
        List<Vector3> localBoundsCorners = GetCorners (bounds);
        Bounds localBounds = new Bounds (localCenter, Vector3.zero);
        foreach (Vector3 corner in localBoundsCorners)
        {
            localBounds.Encapsulate (self.InverseTransformPoint (corner));
        }

        return localBounds;
    }

    /// <summary>
    /// Scales the plate to 0.2, or to 0.2 / 1.086 ≈ 0.184 when IsBoy is true. Skipped when
    /// OwnPlayer or its PlayerAttr is not yet set.
    /// </summary>
    void Start()
	{
		if(OwnPlayer != null && OwnPlayer.PlayerAttr != null)
		{
			transform.localScale = OwnPlayer.PlayerAttr.AttrData.IsBoy() ? 
									new Vector3(0.2f/GlobalDefine.s_RoleManScale, 0.2f/GlobalDefine.s_RoleManScale, 0.2f/GlobalDefine.s_RoleManScale) :
									new Vector3(0.2f, 0.2f, 0.2f);
			
		}
	}
}
