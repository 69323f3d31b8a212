/*
 * Runs the client side of the new-player dance tutorial. A lazily created singleton stores the
 * server's tutorial data when the newbie-teach response arrives. It then starts a coroutine that
 * prepares models, builds a teacher character from that data, and loads animations, the stage
 * scene, the tutorial UI and the match, in that order. Last, the coroutine tells the server the
 * tutorial has begun. The current tutorial step is kept here, and each assignment of it broadcasts
 * a step-change event, while GetDialogStr picks a dialog line from the table for the active dance
 * mode. ReleaseRes and ClearLogicData tear down what the load created.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Protocols;
using UnityEngine;

public class NoviceTeachLogic : LogicModule
{
    /// <summary>
    /// Backing field for Instance. ClearLogicData sets it to null, so the next Instance access
    /// builds a fresh object with a default step and no teacher.
    /// </summary>
    private static NoviceTeachLogic s_NoviceTeachLogic;

    /// <summary>
    /// Built by LoadNovieTeach only when this is null, so a second load reuses the existing teacher
    /// instead of creating another.
    /// </summary>
    private GamePlayer m_Teacher;

    /// <summary>
    /// Written only through the CurrentStep setter, so every change goes out as a step-change
    /// broadcast.
    /// </summary>
    private ENoviceTeachStep m_CurrentStep;
    /// <summary>
    /// Set by OnHandleGetNewbieTeachRsp before LoadNovieTeach starts. LoadNovieTeach reads the
    /// teacher's clothing, name, sex and the stage data from it.
    /// </summary>
    public NewbieTeachNtf NewbieTeachNtf;
    /// <summary>
    /// Selects which dialog table GetDialogStr reads from.
    /// </summary>
    public EDanceMode CurNoviceTeachType;

    /// <summary>
    /// Dialog tables are indexed by position. Their lengths differ (6, 6, 11 and 5), so an index
    /// that is valid in one mode can be out of range in another.
    /// </summary>
    private string[] m_BeatupDialogStrs = new string[6] { 
        "Welcome to the Hot Dancer Mode tutorial, let's learn about this mode...!", "Good, we're going to tap twice at a time...", "Great...we're going to try pressing next...", "What a pity...try again...!", "You're good to go, let's get some warm-up!", "Congratulations, you have completed the tutorial, let's go dancing!"
     };

    private string[] m_LyricDialogStrs = new string[6] { 
        "Welcome to the Super Idol Mode tutorial, let's try to get hold of this simpler but no less interesting feature!", "Next, try the double direction chain", "The last is the pressing...~", "What a pity...try again...!", "You're good to go, let's get some warm-up!", "Congratulations, you have completed the tutorial, let's go dancing!"
     };

    private string[] m_OsuDialogStrs = new string[11] { 
        "Welcome to the Bubble mode tutorial, let's try to get hold of this simpler but no less interesting feature!", "This bubble shown is the Solo Bubble...", "Good, we're going to learn the Combo Bubble...", "This is the Combo Bubble, note the number of circles around!", "Excellent, we're going to learn short swipe...", "This is the Short-swipe Bubble", "Good, let's continue...", "The tailed one is the pressing sphere...", "You just missed...try again!", "You're good to go, let's get some warm-up!", 
        "Congratulations, you have completed the tutorial, let's go dancing!"
     };

    private string[] m_AuditionDialogStrs = new string[5] { "Welcome to the Dancer mode tutorial, let's have fun with this classical feature!", "Good, let's practice again...", "Next, try tapping two directions fluently...", "You're good to go, let's get some warm-up!", "Congratulations, you have completed the tutorial, let's go dancing!" };

    /// <summary>
    /// Stage texts in a line format: header tags such as #BPM, #Offset and #ShowTime, then a body
    /// that runs from #Begin or #Section to #End. Nothing in this class reads them.
    /// </summary>
    public string TempAuditionStage = "#BPM:93\r\n#Offset:13.499\r\n#DanceTime:6.802\r\n#Beat:4/4\r\n#ShowTime:10,14\r\n\r\n#Begin\r\n001:8\r\n002:84\r\n003:248\r\n004:8426\r\n005:48624\r\n006:284284\r\n007:842682\r\n008:428426\r\n009:268248\r\n#Section\r\n015:268426\r\n016:482842\r\n#End";

    public string TempOsuStage = "#BPM:172\r\n#Beat:4/4\r\n#Offset:0.325\r\n#DanceTime:3.385\r\n#ShowTime:63.123,72.983\r\n#ShowTime:118.239,128.797\r\n#JudgeLevel:6\r\n#CircleLevel:5\r\n\r\n#Section\r\n0,-224,48,0,7.006\r\n0,-112,120,0,7.704\r\n0,-88,-80,0,8.402\r\n0,-8,-24,0,8.751\r\n0,64,-80,0,9.1\r\n2,152,-32,90,9.448,10.05847,7\r\n2,-208,-32,90,10.146,10.84367,8\r\n0,160,16,0,11.193\r\n0,160,128,0,11.541\r\n0,-144,56,0,11.89\r\n0,-72,56,0,12.065\r\n#End";

    public string TempLyricStage = "#BPM:104\r\n#Beat:4/4\r\n#Offset:11.85\r\n#DanceTime:5.862\r\n#ShowTime:21,27\r\n#ShowTime:49,55\r\n\r\n#Section\r\n001:3000000000022000\r\n002:1000201020000000\r\n003:4000900020002000\r\n004:3020300060900000\r\n005:6000000090001020\r\n006:2000000010000000\r\n007:1000200010002000\r\n008:2000200000000000\r\n#End";

    public string TempBeatupStage = "#BPM:104\r\n#Beat:4/4\r\n#Offset:11.85\r\n#DanceTime:5.862\r\n#ShowTime:21,28\r\n#ShowTime:49,56\r\n#RoundPulse:16\r\n\r\n#Section\r\n2,1,0\r\n3,1,16\r\n1,1,24\r\n2,1,32\r\n3,1,40\r\n4,1,48\r\n4,1,52\r\n4,1,56\r\n2,1,60\r\n1,1,64\r\n2,1,72\r\n3,1,80\r\n1,1,88\r\n1,1,96\r\n2,1,104\r\n3,1,112\r\n4,1,116\r\n7,1,120,124\r\n#End";

    public static NoviceTeachLogic Instance
    {
        get
        {
            if (s_NoviceTeachLogic == null)
            {
                s_NoviceTeachLogic = new NoviceTeachLogic();
            }
            return s_NoviceTeachLogic;
        }
    }

    public ENoviceTeachStep CurrentStep
    {
        get
        {
            return m_CurrentStep;
        }
        private set
        {
            m_CurrentStep = value;
            // Fires after the field is assigned, so listeners that read CurrentStep see the new
            // value. It fires on every assignment, even when the step is unchanged.
            EventManager.BroadcastL2UEvent("U2U_NoviceTeachStepChange", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    /// <summary>
    /// Advances one step through GetNextStep. Once the step reaches Max, repeated calls stay at
    /// Max.
    /// </summary>
    public void NextStep()
    {
        CurrentStep = GetNextStep(CurrentStep);
    }

    /// <summary>
    /// Jumps straight to a chosen step. NoviceTeachMatchBase.EndMatch uses this to reach each
    /// mode's end dialog.
    /// </summary>
    public void NextStep(ENoviceTeachStep newStep)
    {
        CurrentStep = newStep;
    }

    /// <summary>
    /// Returns an empty string and logs an error when the index is negative, past the end of the
    /// current mode's table, or the mode matches none of the four checks. Example: in Audition
    /// mode, index 5 fails because the table holds 5 entries (0 to 4).
    /// </summary>
    public string GetDialogStr(int index)
    {
        if (CurNoviceTeachType == EDanceMode.Audition && index >= 0 && index < m_AuditionDialogStrs.Length)
        {
            return m_AuditionDialogStrs[index];
        }
        if (CurNoviceTeachType == EDanceMode.Bubble && index >= 0 && index < m_OsuDialogStrs.Length)
        {
            return m_OsuDialogStrs[index];
        }
        if (CurNoviceTeachType == EDanceMode.Karaoke && index >= 0 && index < m_LyricDialogStrs.Length)
        {
            return m_LyricDialogStrs[index];
        }
        if (CurNoviceTeachType == EDanceMode.Beatup && index >= 0 && index < m_BeatupDialogStrs.Length)
        {
            return m_BeatupDialogStrs[index];
        }
        UnityEngine.Debug.LogError("NoviceTeachLogic.GetDialogStr() index out of range.");
        return string.Empty;
    }

    public GamePlayer Teacher
    {
        get
        {
            return m_Teacher;
        }
    }

    public override void RegistLogicMsg()
    {
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_MUSIC_GET_NEWBIE_TEACH_RSP, OnHandleGetNewbieTeachRsp);
    }

    /// <summary>
    /// Destroys the teacher and drops the singleton, so the next Instance access starts from
    /// scratch.
    /// </summary>
    public override void ClearLogicData()
    {
        if (m_Teacher != null)
        {
            GamePlayer.DestoryGamePlayer(m_Teacher);
        }
        s_NoviceTeachLogic = null;
    }

    /// <summary>
    /// Each nested IEnumerator is pumped by hand with MoveNext, yielding once per step, so the
    /// loaders run one after another inside this single coroutine. The loading screen stays up from
    /// the first line until the server has been notified at the end.
    /// </summary>
    public IEnumerator LoadNovieTeach(PlayerAttrData data, EDanceMode noviceTeachType)
    {
        SceneLoadingControl.ShowLoading(true);
        GlobalDefine.s_CurPlayerLocation = EPlayerLocation.NOVICETEACH;
        IEnumerator itor = null;
        // Model resources are prepared at most once. The flag is set after preparation completes,
        // so later tutorial loads skip this step.
        if (!LoginLogic.loginLogic.IsResPrepared)
        {
            itor = LoginLogic.loginLogic.PrepareModelResource();
            while (itor.MoveNext())
            {
                yield return null;
            }
            LoginLogic.loginLogic.IsResPrepared = true;
        }
        if (m_Teacher == null)
        {
            PlayerAttrData teacherAttrData = new PlayerAttrData();
            Dictionary<string, object> attrDic = new Dictionary<string, object>();
            // Turns each dictDefaultCloth entry into an attribute keyed by the matching EItemType
            // name. Keys that are not defined in EItemType are skipped. Example: a key equal to a
            // defined member's value is stored under that member's name, with the entry's value.
            Dictionary<int, int>.Enumerator itor2 = NewbieTeachNtf.dictDefaultCloth.GetEnumerator();

            while (itor2.MoveNext())
            {
                KeyValuePair<int, int> pair2 = itor2.Current;
                if (Enum.IsDefined(typeof(StaticData.EItemType), pair2.Key))
                {
                    StaticData.EItemType tp = (StaticData.EItemType)Enum.ToObject(typeof(StaticData.EItemType), pair2.Key);
                    attrDic.Add(tp.ToString(), pair2.Value);
                }
            }
            teacherAttrData.Merge(attrDic);
            teacherAttrData.Name = NewbieTeachNtf.teacherName;
            teacherAttrData.Sex = NewbieTeachNtf.teacherSex;
            m_Teacher = GamePlayer.CreatePlayerLogic(teacherAttrData);

            // The teacher's physical object is created only after the attribute data is merged and
            // the name and sex are set.
            itor = m_Teacher.CreatePlayerPhysic(EGameLayer.Player, true);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }
        // The guide and all open UI are removed before the tutorial UI is shown, so nothing from
        // the previous screen remains.
        CommonUI.Instance.CommonGuide.Free();
        UIManager.DestroyAllUI();
        // Loads the tutorial animation set that matches the player's sex, taken from the data
        // argument.
        itor = AnimationLoader.LoadNoviceTeachAni(data.IsBoy());
        while (itor.MoveNext())
        {
            yield return null;
        }
        itor = SceneLoader.LoadStageScene("Basketball");
        while (itor.MoveNext())
        {
            yield return null;
        }
        itor = UIManager.ShowUIAsync(EWndID.UI_NoviceTeach, noviceTeachType);
        while (itor.MoveNext())
        {
            yield return null;
        }
        // Stage data and music must be set before OnPrepareMatch runs. The dance room animation
        // name is the song resource name in lower case.
        MatchLogic.matchlogic.MatchStageData = NewbieTeachNtf.stage;
        MatchLogic.matchlogic.MatchMusicInfo = MusicData.NoviceMatchData;
        PlayerAni.PrepareDanceRoomAni(MatchLogic.matchlogic.MatchMusicInfo.SongResName.ToLower());
        itor = MatchLogic.matchlogic.OnPrepareMatch();
        while (itor.MoveNext())
        {
            yield return null;
        }
        itor = GamePlayer.MainPlayer.AddTrailEffect();
        while (itor.MoveNext())
        {
            yield return null;
        }
        BgMusicManager.Instance.PlayBgMusic(EBgMusicType.BeforeNoviceTeach, 0);
        // The server is told the mode only after every load step has finished. The loading screen
        // is hidden right after that.
        BeginNewbieTeachNtf ntf = new BeginNewbieTeachNtf();
        ntf.mode = noviceTeachType;
        ClientNet.SendMessage(ntf);
        SceneLoadingControl.ShowLoading(false);
    }

    /// <summary>
    /// Undoes what LoadNovieTeach added: the teacher, the tutorial and dance room animations, the
    /// match music and the trail effect. The singleton itself stays alive.
    /// </summary>
    public void ReleaseRes()
    {
        if (m_Teacher != null)
        {
            GamePlayer.DestoryGamePlayer(m_Teacher);
        }
        AnimationLoader.ReleaseNoviceTeachAni();
        GamePlayer.MainPlayer.RoleAni.RemoveDanceRoomAni();
        GamePlayer.MainPlayer.RoleAni.RemoveNoviceTeachAni();
        MatchLogic.matchlogic.ReleaseMatchMusic();
        GamePlayer.MainPlayer.RmvTrailEffect();
    }

    /// <summary>
    /// Max is terminal. Any other step returns the next enum value, for example a step with value 3
    /// gives 4.
    /// </summary>
    private ENoviceTeachStep GetNextStep(ENoviceTeachStep step)
    {
        if (step == ENoviceTeachStep.Max)
        {
            return ENoviceTeachStep.Max;
        }
        ENoviceTeachStep result = step + 1;
        return result;
    }

    /// <summary>
    /// On a nonzero error, shows a tip looked up by the error code's text and stops without loading
    /// anything. On success, stores the info on Instance and runs the load coroutine on
    /// GameMain.maingame, passing the mode from the response.
    /// </summary>
    private void OnHandleGetNewbieTeachRsp(Protocol netMsg)
    {
        GetNewbieTeachRsp getNewbieTeachRsp = netMsg.GetBody() as GetNewbieTeachRsp;
        if (getNewbieTeachRsp.error != 0)
        {
            CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent(getNewbieTeachRsp.error.ToString()), false);
            return;
        }
        Instance.NewbieTeachNtf = getNewbieTeachRsp.info;
        GameMain.maingame.StartCoroutine(Instance.LoadNovieTeach(GamePlayer.MainPlayer.PlayerAttr.AttrData, getNewbieTeachRsp.mode));
    }
}
