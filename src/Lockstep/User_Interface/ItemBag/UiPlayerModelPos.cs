/*
 * World positions where UI views place their player models, 10 units apart along x starting at
 * 1000, so models of different views stand apart and well away from the origin. For example, the
 * item bag model stands at x 1010 and the mall model at x 1030.
 */
using UnityEngine;

public static class UiPlayerModelPos
{
    public static readonly Vector3 CreateRoleViewPos = new Vector3(1000f, 0f, 0f);
    public static readonly Vector3 ItemBagPos = new Vector3(1010f, 0f, 0f);
    public static readonly Vector3 ItemDetailViewPos = new Vector3(1020f, 0f, 0f);
    public static readonly Vector3 MallPos = new Vector3(1030f, 0f, 0f);
    public static readonly Vector3 PersonalBoardPos = new Vector3(1040f, 0f, 0f);
    public static readonly Vector3 RankBoardPos = new Vector3(1050f, 0f, 0f);
    public static readonly Vector3 TeamSummarizePos = new Vector3(1060f, 0f, 0f);
    public static readonly Vector3 DanceLobbyPos = new Vector3(1070f, 0f, 0f);
    public static readonly Vector3 DanceGroupMallPos = new Vector3(1080f, 0f, 0f);
    public static readonly Vector3 GbStageInfoViewPos = new Vector3(1090f, 0f, 0f);
    public static readonly Vector3 RltPointsExgViewPos = new Vector3(1100f, 0f, 0f);
    public static readonly Vector3 StarDanceExgViewPos = new Vector3(1110f, 0f, 0f);
    public static readonly Vector3 CoupleDateSelectClothViewPos = new Vector3(1120f, 0f, 0f);
}
