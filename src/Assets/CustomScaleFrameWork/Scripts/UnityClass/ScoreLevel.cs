/// <summary>
/// Shows a dance grade on a UI image by picking that grade's sprite from a fixed-order list, then
/// sizing the image to fit the sprite.
/// </summary>
public class ScoreLevel : UnityEngine.MonoBehaviour {
	#region Editor Fields

    [UnityEngine.SerializeField]
    private UnityEngine.UI.Image m_ScoreImg;

    /// <summary>
    /// Order matters: indices 0 to 6 map to A, B, C, D, S, SS, SSS, so the list needs at least
    /// seven sprites.
    /// </summary>
    [UnityEngine.SerializeField]
    private System.Collections.Generic.List<UnityEngine.Sprite> m_ScoreSprites;

    #endregion

    #region Public Methods

    public void RefreshUI(Protocols.EDanceGrade grade){
        // Any grade not listed below keeps the previously shown sprite but still gets resized.
        switch (grade)
        {
            case Protocols.EDanceGrade.A:
                m_ScoreImg.sprite = m_ScoreSprites[0];
                break;
            case Protocols.EDanceGrade.B:
                m_ScoreImg.sprite = m_ScoreSprites[1];
                break;
            case Protocols.EDanceGrade.C:
                m_ScoreImg.sprite = m_ScoreSprites[2];
                break;
            case Protocols.EDanceGrade.D:
                m_ScoreImg.sprite = m_ScoreSprites[3];
                break;
            case Protocols.EDanceGrade.S:
                m_ScoreImg.sprite = m_ScoreSprites[4];
                break;
            case Protocols.EDanceGrade.SS:
                m_ScoreImg.sprite = m_ScoreSprites[5];
                break;
            case Protocols.EDanceGrade.SSS:
                m_ScoreImg.sprite = m_ScoreSprites[6];
                break;
        }
        // Resizes the image to the new sprite's native pixel size, so grade sprites of different
        // sizes show unscaled.
        m_ScoreImg.SetNativeSize();
    }

    #endregion
}
