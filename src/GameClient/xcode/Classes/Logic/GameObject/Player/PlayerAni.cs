/*
 * Drives the legacy Unity Animation component on one player's body node. Clips loaded through
 * AnimationLoader are registered under state names with a wrap mode, layer and weight, then
 * cross-faded, often with the looping Stand queued after a one-shot clip. AttachTo must run first,
 * because every instance method reads the owner player through OwnerAni. Static members hold the
 * boy and girl dance step sequences for one song and the loaders that fetched them.
 * PrepareDanceRoomAni parses the sequences, LoadDanceRoomAni loads their clips and timings,
 * OnPlayDanceAni plays one step per event, and ReleaseDanceRoomAni frees it all.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;

using UnityEngine;
using Protocols;

public class PlayerAni : MonoBehaviour
{
	/// <summary>
	/// Filled in file order by PrepareDanceRoomAni and shared by every player instance;
	/// OnPlayDanceAni looks steps up by position, so the order of the file is the order of the
	/// dance.
	/// </summary>
	public static List<AniState> s_BoyDanceStates = new List<AniState>();
	public static List<AniState> s_GirlDanceStates = new List<AniState>();
	public static float s_StandActionPeriod = 30.0f;

	/// <summary>
	/// Cached by AddMovingScript so that RemoveMoveingScript destroys exactly the components set up
	/// there; both stay null until AddMovingScript runs.
	/// </summary>
	private CapsuleCollider playerCollider;
	private Rigidbody playerRigidbody;
	// 要播舞蹈动做时，要换算的基础音乐
	private static float s_AniBpm = 120;
	/// <summary>
	/// Only the PlayerMoveType overload of ChangePlayerAnimation and the setter change this; the
	/// string overload and the other Play methods leave it as it was.
	/// </summary>
	private PlayerMoveType m_CurMoveType = PlayerMoveType.Stand;
	private GamePlayer m_OwnerPlayer = null;
	/// <summary>
	/// Names of clips that RemoveAllAnimation and PlayerJustStand may strip in bulk. The Stand clip
	/// is never added here, so it survives those calls.
	/// </summary>
	private List<string> m_AllAni = new List<string>();
	/// <summary>
	/// Starts true; PlayDanceMiss clears it and UndoPlayDanceMiss sets it again.
	/// </summary>
	private bool m_IsDancing = true;
	// 把动画组件提出一个拥有对象来，方便自已可以不挂在player上
	private Animation m_OwnerAni = null;
	/// <summary>
	/// Every loader started by the static load coroutines is queued here, ready or not, so that
	/// ReleaseDanceRoomAni can release each of them.
	/// </summary>
	private static Queue<AnimationLoader> s_DanceAniLoader = new Queue<AnimationLoader>();
	/// <summary>
	/// Only the student branch of PrepareNoviceTeachAni records names here; the teacher's clips are
	/// not tracked for RemoveNoviceTeachAni.
	/// </summary>
	private List<string> m_NoviceTeachAnis = new List<string>();

	public bool IsDancing
	{
		get { return m_IsDancing; }
	}

	/// <summary>
	/// These fixed state names are the keys clips are registered and played under, independent of
	/// the asset names the clips are loaded by.
	/// </summary>
	string Stand
	{
		get { return "Stand"; }
	}

	string SitDown
	{
		get { return "SitDown"; }
	}

	string SitWait
	{
		get { return "SitWait"; }
	}

	string StandUp
	{
		get { return "StandUp"; }
	}

	public PlayerMoveType CurMoveType
	{
		get
		{
			return m_CurMoveType;
		}
		set
		{
			m_CurMoveType = value;
		}
	}

	public Animation OwnerAni
	{
		// Adds an Animation component to the body node when none is held yet. It reads
		// m_OwnerPlayer, so any use before AttachTo throws a NullReferenceException.
		get
		{
			if ( m_OwnerAni == null )
			{
                m_OwnerAni = m_OwnerPlayer.RoleBody.BodyNode.gameObject.AddComponent<Animation>();
			}

			return m_OwnerAni;
		}
	}

	/// <summary>
	/// 绑定到拥有者
	/// </summary>
	/// <param name="ownerPlayer"></param>
	public void AttachTo( GamePlayer ownerPlayer )
	{
		m_OwnerPlayer = ownerPlayer;
        // Reuses an Animation component already on the body node and adds one only when there is
        // none, so each body ends up with a single component.
        m_OwnerAni = m_OwnerPlayer.RoleBody.BodyNode.animation;
		if ( m_OwnerAni == null )
		{
            m_OwnerAni = m_OwnerPlayer.RoleBody.BodyNode.gameObject.AddComponent<Animation>();
		}

		// Registering the stand loop right away means each attached player starts in the Stand
		// state.
		_AddAniClip();
	}

	private void _AddAniClip()
	{
		// The stand asset depends on the owner's sex. If the clip cannot be found, only an error
		// is logged and no Stand state gets registered.
		AnimationClip clip = AnimationLoader.GetAnimation(AnimationLoader.GetStandAni(m_OwnerPlayer.PlayerAttr.AttrData.IsBoy()));

		if ( clip )
		{
			OwnerAni.AddClip( clip, Stand );
			OwnerAni[Stand].wrapMode = WrapMode.Loop;
			OwnerAni[Stand].layer = 1;
			OwnerAni[Stand].weight = 1;
			// This goes through the string overload, so m_CurMoveType keeps its current value.
			ChangePlayerAnimation( Stand );
		}
		else
		{
			Debug.LogError( "没有加载到这个资源：" + AnimationLoader.GetStandAni(m_OwnerPlayer.PlayerAttr.AttrData.IsBoy()) );
		}
		
	}

	public bool IsPlaying(string name)
	{
		return OwnerAni.IsPlaying( name );
	}

	public void Stop(string name )
	{
		OwnerAni.Stop( name );
	}

	public void Stop()
	{
		OwnerAni.Stop();
	}

	/// <summary>
	/// 挂载动画
	/// </summary>
	/// <param name="aniName">在AnimationClip中预设的动画名</param>
	/// <param name="newName">挂载后使用的动画名</param>
	public void AddAniClip( string aniName, string newName )
	{
		// The wrap mode is left as the clip's own. The new name goes into m_AllAni for bulk
		// removal; adding the same name twice lists it twice.
		AnimationClip clip = AnimationLoader.GetAnimation(aniName);

		if ( clip )
		{
			OwnerAni.AddClip( clip, newName );	
			OwnerAni[newName].layer = 1;
			OwnerAni[newName].weight = 1;
			m_AllAni.Add( newName );
		}
		else
		{
			Debug.LogError( "没有加载到这个资源：" + aniName );
		}
	}

	public void AddInStand1Ani( bool isMan )
	{
		// Registers the one-shot under "InStand01". PlayInStand1 fades to it and then queues
		// "Stand01", so AddStand1Ani must also have run for that loop to exist.
		AnimationClip clip = AnimationLoader.GetAnimation(AnimationLoader.GetInStand1Ani(isMan));

		if ( clip != null )
		{
			OwnerAni.AddClip( clip, "InStand01" );
			OwnerAni["InStand01"].wrapMode = WrapMode.Once;
			OwnerAni["InStand01"].layer = 1;
			OwnerAni["InStand01"].weight = 1;
		}
		else
		{
			Debug.LogError( "没有加载到这个资源：" + AnimationLoader.GetInStand1Ani(isMan));
		}
	}

	public void AttachDanceStandAni(bool isMan)
	{
		// Unlike most helpers here, this registers the clip under its asset name and starts it at
		// once with StopAll, which stops every other playing state. PlayDanceMiss and
		// UndoPlayDanceMiss later find it by that same name.
		string danceStandAni = AnimationLoader.GetDanceStandAni(isMan);
		AnimationClip clip = AnimationLoader.GetAnimation(danceStandAni);
		if ( clip != null )
		{
			OwnerAni.AddClip( clip, danceStandAni );
			OwnerAni[danceStandAni].wrapMode = WrapMode.Loop;
			OwnerAni[danceStandAni].layer = 1;
			OwnerAni[danceStandAni].weight = 1;
            OwnerAni.Play(danceStandAni, PlayMode.StopAll);
		}
		else
		{
			Debug.LogError( "没有加载到这个资源：" + AnimationLoader.GetDanceStandAni(isMan));
		}
	}

	public void AddDanceMissAni(bool isMan)
	{
		// Layer 4 puts the miss clip above the dance steps on layer 2 and the raised dance stand
		// on layer 3; in the legacy system higher layers take blend weight first.
		string danceMissAni = AnimationLoader.GetDanceMissAni(isMan);
		AnimationClip clip = AnimationLoader.GetAnimation(danceMissAni);
		if ( clip != null )
		{
			OwnerAni.AddClip( clip, danceMissAni );
			OwnerAni[danceMissAni].wrapMode = WrapMode.Once;
			OwnerAni[danceMissAni].layer = 4;
			OwnerAni[danceMissAni].weight = 1;
		}
		else
		{
			Debug.LogError( "没有加载到这个资源：" + AnimationLoader.GetDanceMissAni(isMan));
		}
	}

	public void AddInStand2Ani( bool isMan )
	{
		// One-shot under "InStand02", played by PlayInStand2 before it queues "Stand02".
		AnimationClip clip = AnimationLoader.GetAnimation(AnimationLoader.GetInStand2Ani(isMan));

		if ( clip != null )
		{
			OwnerAni.AddClip( clip, "InStand02" );
			OwnerAni["InStand02"].wrapMode = WrapMode.Once;
			OwnerAni["InStand02"].layer = 1;
			OwnerAni["InStand02"].weight = 1f;
		}
		else
		{
			Debug.LogError( "没有加载到这个资源：" + AnimationLoader.GetInStand2Ani(isMan));
		}
	}

	public void AddStand1Ani( bool isMan )
	{
		// The loop that PlayInStand1 queues and PlayStand1 fades to.
		AnimationClip clip = AnimationLoader.GetAnimation(AnimationLoader.GetStand1Anim(isMan));

		if ( clip != null )
		{
			OwnerAni.AddClip( clip, "Stand01" );
			OwnerAni["Stand01"].wrapMode = WrapMode.Loop;
			OwnerAni["Stand01"].layer = 1;
			OwnerAni["Stand01"].weight = 1f;
		}
		else
		{
			Debug.LogError( "没有加载到这个资源：" + AnimationLoader.GetStand1Anim(isMan));
		}
	}

	public void AddStand2Ani( bool isMan )
	{
		// The loop that PlayInStand2 queues and PlayStand2 fades to.
		AnimationClip clip = AnimationLoader.GetAnimation(AnimationLoader.GetStand2Ani(isMan));

		if ( clip != null )
		{
			OwnerAni.AddClip( clip, "Stand02" );
			OwnerAni["Stand02"].wrapMode = WrapMode.Loop;
			OwnerAni["Stand02"].layer = 1;
			OwnerAni["Stand02"].weight = 1f;
		}
		else
		{
			Debug.LogError( "没有加载到这个资源：" + AnimationLoader.GetStand2Ani(isMan));
		}
	}

	public void AddTryOnAnimation1(bool isMan)
	{
		// The four try-on helpers share one pattern: a one-shot under a fixed name that the
		// matching PlayTryOnAnimation method restarts and follows with Stand.
		AnimationClip clip = AnimationLoader.GetAnimation(AnimationLoader.GetTryOnAnimation1(isMan));

		if ( clip != null )
		{
			OwnerAni.AddClip( clip, "TryOnAnimation1" );
			OwnerAni["TryOnAnimation1"].wrapMode = WrapMode.Once;
			OwnerAni["TryOnAnimation1"].layer = 1;
			OwnerAni["TryOnAnimation1"].weight = 1f;
		}
		else
		{
			Debug.LogError( "没有加载到这个资源：" + AnimationLoader.GetTryOnAnimation1(isMan));
		}
	}

	public void AddTryOnAnimation2(bool isMan)
	{
		AnimationClip clip = AnimationLoader.GetAnimation(AnimationLoader.GetTryOnAnimation2(isMan));

		if ( clip != null )
		{
			OwnerAni.AddClip( clip, "TryOnAnimation2" );
			OwnerAni["TryOnAnimation2"].wrapMode = WrapMode.Once;
			OwnerAni["TryOnAnimation2"].layer = 1;
			OwnerAni["TryOnAnimation2"].weight = 1f;
		}
		else
		{
			Debug.LogError( "没有加载到这个资源：" + AnimationLoader.GetTryOnAnimation2(isMan));
		}
	}

	public void AddTryOnAnimation3(bool isMan)
	{
		AnimationClip clip = AnimationLoader.GetAnimation(AnimationLoader.GetTryOnAnimation3(isMan));

		if ( clip != null )
		{
			OwnerAni.AddClip( clip, "TryOnAnimation3" );
			OwnerAni["TryOnAnimation3"].wrapMode = WrapMode.Once;
			OwnerAni["TryOnAnimation3"].layer = 1;
			OwnerAni["TryOnAnimation3"].weight = 1f;
		}
		else
		{
			Debug.LogError( "没有加载到这个资源：" + AnimationLoader.GetTryOnAnimation3(isMan));
		}
	}

	public void AddTryOnAnimation4(bool isMan)
	{
		AnimationClip clip = AnimationLoader.GetAnimation(AnimationLoader.GetTryOnAnimation4(isMan));

		if ( clip != null )
		{
			OwnerAni.AddClip( clip, "TryOnAnimation4" );
			OwnerAni["TryOnAnimation4"].wrapMode = WrapMode.Once;
			OwnerAni["TryOnAnimation4"].layer = 1;
			OwnerAni["TryOnAnimation4"].weight = 1f;
		}
		else
		{
			Debug.LogError( "没有加载到这个资源：" + AnimationLoader.GetTryOnAnimation4(isMan));
		}
	}

	public void AddStandAction()
	{
		// Sex is tested with Sex == ESex.Male here, while the walk and stand helpers use IsBoy().
		// The one-shot is played by PlayStandAction.
		AnimationClip clip = AnimationLoader.GetAnimation(AnimationLoader.GetStandActionAni(m_OwnerPlayer.PlayerAttr.AttrData.Sex == ESex.Male));

		if ( clip != null )
		{
			OwnerAni.AddClip( clip, "StandAction" );
			OwnerAni["StandAction"].wrapMode = WrapMode.Once;
			OwnerAni["StandAction"].layer = 1;
			OwnerAni["StandAction"].weight = 1f;
		}
		else
		{
			Debug.LogError( "没有加载到这个资源：" + AnimationLoader.GetStandActionAni(m_OwnerPlayer.PlayerAttr.AttrData.Sex == ESex.Male));
		}
	}

	public void AddIdlePoseAni( bool isMan )
	{
		AnimationClip clip = AnimationLoader.GetAnimation(AnimationLoader.GetIdlePoseAni(isMan));

		if ( clip != null )
		{
			OwnerAni.AddClip( clip, "IdlePose" );
			OwnerAni["IdlePose"].wrapMode = WrapMode.Loop;
			// Layer 2 sits above the layer 1 stand clips, so while IdlePose plays it takes weight
			// ahead of them.
			OwnerAni["IdlePose"].layer = 2;
			OwnerAni["IdlePose"].weight = 1f;
		}
		else
		{
			Debug.LogError( "没有加载到这个资源：" + AnimationLoader.GetIdlePoseAni(isMan));
		}
	}

	public void AddMoveAni()
	{	
		// The clip is registered under the enum name, so
		// ChangePlayerAnimation(PlayerMoveType.Walk) finds it as "Walk". Any other move type needs
		// a state named after its enum value in the same way.
		AnimationClip moveAni =  AnimationLoader.GetAnimation(AnimationLoader.GetWalkAni(m_OwnerPlayer.PlayerAttr.AttrData.IsBoy()));
		
		if ( moveAni )
		{
			OwnerAni.AddClip( moveAni, PlayerMoveType.Walk.ToString() );
			OwnerAni[PlayerMoveType.Walk.ToString()].wrapMode = WrapMode.Loop;
			OwnerAni[PlayerMoveType.Walk.ToString()].layer = 1;
			OwnerAni[PlayerMoveType.Walk.ToString()].weight = 1;
			m_AllAni.Add( PlayerMoveType.Walk.ToString() );
		}
		else
		{
			Debug.LogError( "没有加载到这个资源：" + AnimationLoader.GetWalkAni(m_OwnerPlayer.PlayerAttr.AttrData.IsBoy()) );
		}
	}

	public void AddWeddingOutCoupleAni()
	{
		// Adds two clips that PlayQiuHun plays in sequence: the one-shot "qiuhun" followed by the
		// "qiuhunwait" loop. Each is loaded and checked on its own, and both are tracked for bulk
		// removal.
		AnimationClip moveAni =  AnimationLoader.GetAnimation(AnimationLoader.GetCoupeQiuHun(m_OwnerPlayer.PlayerAttr.AttrData.IsBoy()));
		
		if ( moveAni )
		{
			OwnerAni.AddClip( moveAni, "qiuhun" );
			OwnerAni["qiuhun"].wrapMode = WrapMode.Once;
			OwnerAni["qiuhun"].layer = 1;
			OwnerAni["qiuhun"].weight = 1;
			m_AllAni.Add( "qiuhun" );
		}
		else
		{
			Debug.LogError( "没有加载到这个资源：" + AnimationLoader.GetCoupeQiuHun(m_OwnerPlayer.PlayerAttr.AttrData.IsBoy()) );
		}

		moveAni =  AnimationLoader.GetAnimation(AnimationLoader.GetCoupeQiuHunWait(m_OwnerPlayer.PlayerAttr.AttrData.IsBoy()));
		
		if ( moveAni )
		{
			OwnerAni.AddClip( moveAni, "qiuhunwait" );
			OwnerAni["qiuhunwait"].wrapMode = WrapMode.Loop;
			OwnerAni["qiuhunwait"].layer = 1;
			OwnerAni["qiuhunwait"].weight = 1;
			m_AllAni.Add( "qiuhunwait" );
		}
		else
		{
			Debug.LogError( "没有加载到这个资源：" + AnimationLoader.GetCoupeQiuHunWait(m_OwnerPlayer.PlayerAttr.AttrData.IsBoy()) );
		}
	}

	/// <summary>
	/// 给玩家挂载移动脚本
	/// </summary>
	public void AddMovingScript()
	{
		// Components already on the player are reused and only missing ones are added, so repeated
		// calls do not stack duplicates.
		GameObject gameObject = m_OwnerPlayer.gameObject;
        playerCollider = gameObject.GetComponent<CapsuleCollider>();
		if ( playerCollider == null )
		{
			playerCollider = gameObject.AddComponent<CapsuleCollider>();
		}
		// Sized for a standing figure: a 1.8-unit tall capsule with radius 0.2, centred 0.87 up,
		// along direction 1, which is Unity's Y axis.
		playerCollider.center = new Vector3(0.0f, 0.87f, 0.0f);
		playerCollider.radius = 0.2f;
		playerCollider.height = 1.8f;
		playerCollider.direction = 1;

		playerRigidbody = gameObject.GetComponent<Rigidbody>();
		if ( playerRigidbody == null )
		{
            playerRigidbody = gameObject.AddComponent<Rigidbody>();
		}
		else
		{
			Debug.Log("double addcommponent rigidbody");
		}
		playerRigidbody.useGravity = true;
		// Freezing rotation on X and Z leaves only turning about the vertical axis, so collisions
		// cannot tip the character over.
		playerRigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;

		m_OwnerPlayer.MovementMotor = gameObject.GetComponent<PlayerMovementMotor>();
		if ( m_OwnerPlayer.MovementMotor == null )
		{
			m_OwnerPlayer.MovementMotor = gameObject.AddComponent<PlayerMovementMotor>();
		}

        if (gameObject.GetComponent<AnimationMoveController>() == null)
        {
            gameObject.AddComponent<AnimationMoveController>();
		}

        // Only the main role gets the input-driven controller; other players get just the motor
        // and the animation controller.
        if (m_OwnerPlayer.IsMainRole && gameObject.GetComponent<PlayerMoveController>() == null)
        {
            gameObject.AddComponent<PlayerMoveController>();
		}
	}

	/// <summary>
	/// 去掉玩家身上的移动脚本
	/// </summary>
	public void RemoveMoveingScript()
	{
		// The motor and animation controller are looked up here, but the rigidbody and collider
		// come from the cached fields, so if AddMovingScript never ran on this instance, those two
		// stay on the object.
		GameObject gameObject = m_OwnerPlayer.gameObject;
		if( gameObject != null )
		{
			AnimationMoveController animationController = gameObject.GetComponent<AnimationMoveController>();
			if ( animationController != null )
			{
				Destroy( animationController );
			}

			PlayerMovementMotor playerMovementMotos = gameObject.GetComponent<PlayerMovementMotor>();
			if ( playerMovementMotos != null )
			{
				Destroy( playerMovementMotos );
			}

			if ( playerRigidbody != null )
			{
				Destroy( playerRigidbody );
			}

			if ( playerCollider != null )
			{
				Destroy( playerCollider );
			}
			if ( m_OwnerPlayer.IsMainRole )
			{
				PlayerMoveController playerMoveController = gameObject.GetComponent<PlayerMoveController>();
				if ( playerMoveController != null )
				{
					Destroy( playerMoveController );
				}
			}
		}
		
	}

	public void ChangePlayerAnimation(PlayerMoveType moveType)
	{
		// The state name is the enum's ToString(); PlayerMoveType.Stand gives "Stand", which
		// matches the Stand key used by _AddAniClip.
		m_CurMoveType = moveType;
		OwnerAni.CrossFade(moveType.ToString());
	}

	public void PrepareNoviceTeachAni(bool isTeacher)
	{
		// Teacher: the Stand state is loaded with the guide-wait loop and played, then the praise
		// and transform one-shots are added under their asset names. Student: two dance-win
		// one-shots are added under their asset names and tracked in m_NoviceTeachAnis.
		if (isTeacher)
		{
			// 老师先准备好"等号"和"变身"
			AnimationClip clip = OwnerAni.GetClip( AnimationLoader.GetStandAni(m_OwnerPlayer.PlayerAttr.AttrData.IsBoy()) );
			if ( clip != null )
			{
				OwnerAni.RemoveClip( clip );
			}
			AnimationClip actionClip = AnimationLoader.GetAnimation(AnimationLoader.GetGuideWaitAni());
			OwnerAni.AddClip( actionClip, Stand );
			OwnerAni[Stand].wrapMode = WrapMode.Loop;
			OwnerAni[Stand].layer = 1;
			OwnerAni[Stand].weight = 1;
			OwnerAni.CrossFade(Stand);

			// 赞Ani
			string clipName = AnimationLoader.GetGuideGoodAni();
			AnimationClip guideGoodClip = AnimationLoader.GetAnimation(clipName);
			OwnerAni.AddClip( guideGoodClip, clipName );
			OwnerAni[clipName].wrapMode = WrapMode.Once;
			OwnerAni[clipName].layer = 1;
			OwnerAni[clipName].weight = 1;

			// "变身"Ani
			string socialClipName = AnimationLoader.GetGuideSocialAni();
			AnimationClip guideSocialClip = AnimationLoader.GetAnimation(socialClipName);
			OwnerAni.AddClip( guideSocialClip, socialClipName );
			OwnerAni[socialClipName].wrapMode = WrapMode.Once;
			OwnerAni[socialClipName].layer = 1;
			OwnerAni[socialClipName].weight = 1;
		}
		else
		{
			// 学生准备好"跳舞并胜利"和"失败遗憾"动作
			// 失败遗憾Ani
			string clipName = AnimationLoader.GetDanceWinAni_Round1( m_OwnerPlayer.PlayerAttr.AttrData.IsBoy() );
			AnimationClip loseClip = AnimationLoader.GetAnimation(clipName);
			OwnerAni.AddClip( loseClip, clipName );
			OwnerAni[clipName].wrapMode = WrapMode.Once;
			OwnerAni[clipName].layer = 1;
			OwnerAni[clipName].weight = 1;
			m_NoviceTeachAnis.Add( clipName );

			// 胜利跳舞Ani
			clipName = AnimationLoader.GetDanceWinAni_Round2(m_OwnerPlayer.PlayerAttr.AttrData.IsBoy());
			loseClip = AnimationLoader.GetAnimation(clipName);
			OwnerAni.AddClip( loseClip, clipName );
			OwnerAni[clipName].wrapMode = WrapMode.Once;
			OwnerAni[clipName].layer = 1;
			OwnerAni[clipName].weight = 1;
			m_NoviceTeachAnis.Add( clipName );
		}
	}

	/// <summary>
	/// 进入等候室时挂载并播著的动画
	/// </summary>
	public void PrepareWaitRoomAni()
	{
		// Sex is tested with Sex == ESex.Male. Each clip is registered under a fixed alias
		// (SitDown, SitWait, StandUp) and tracked in m_AllAni, so bulk removal clears the
		// waiting-room set.
		bool isMan = m_OwnerPlayer.PlayerAttr.AttrData.Sex == ESex.Male;
		string sitDownName = AnimationLoader.GetSitDownAni(isMan);
		string sitWaitName = AnimationLoader.GetSitWaitAni(isMan);
		string standUpName = AnimationLoader.GetStandUpAni(isMan);
		if( OwnerAni.GetClip( sitDownName ) == null )
		{
			// 坐下ani
			AnimationClip sitDownClip = AnimationLoader.GetAnimation(sitDownName);
			OwnerAni.AddClip( sitDownClip, SitDown );
			OwnerAni[SitDown].wrapMode = WrapMode.Once;
			OwnerAni[SitDown].layer = 1;
			OwnerAni[SitDown].weight = 1;
			m_AllAni.Add( SitDown );
		}
		if (OwnerAni.GetClip(sitWaitName) == null)
		{
			// 坐着ani
			AnimationClip sitWaitClip = AnimationLoader.GetAnimation(sitWaitName);
			OwnerAni.AddClip( sitWaitClip, SitWait );
			OwnerAni[SitWait].wrapMode = WrapMode.Loop;
			OwnerAni[SitWait].layer = 1;
			OwnerAni[SitWait].weight = 1;
			m_AllAni.Add( SitWait );
		}
		if (OwnerAni.GetClip(standUpName) == null)
		{
			// 站起ani
			AnimationClip standUpClip = AnimationLoader.GetAnimation(standUpName);
			OwnerAni.AddClip( standUpClip, StandUp );
			OwnerAni[StandUp].wrapMode = WrapMode.Once;
			OwnerAni[StandUp].layer = 1;
			OwnerAni[StandUp].weight = 1;
			m_AllAni.Add( StandUp );
		}
	}

	/// <summary>
	/// 等候室坐下
	/// </summary>
	public void PlayerSitDown()
	{
		OwnerAni.CrossFade( SitDown );
		// QueueMode.CompleteOthers holds the SitWait loop until the sit-down one-shot has
		// finished, and the zero fade makes it start at once.
		OwnerAni.CrossFadeQueued( SitWait, 0, QueueMode.CompleteOthers );
	}

	/// <summary>
	/// 等候室站起
	/// </summary>
	public void PlayerStandUp()
	{
		// The stand-up motion only makes sense from the seated loop; if SitWait is not playing,
		// the player simply fades to Stand.
		if ( OwnerAni.IsPlaying( SitWait ) )
		{
			OwnerAni.CrossFade( StandUp );
			OwnerAni.CrossFadeQueued( Stand, 0, QueueMode.CompleteOthers );
		}
		else
		{
			OwnerAni.CrossFade( Stand );
		}
	}

	/// <summary>
	/// 播放求婚ani
	/// </summary>
	public void PlayQiuHun()
	{
		OwnerAni.CrossFade( "qiuhun" );
		// The proposal one-shot runs first, then its waiting loop takes over with no fade once it
		// is done.
		OwnerAni.CrossFadeQueued( "qiuhunwait", 0, QueueMode.CompleteOthers );
	}

    public void PlayInStand1()
    {
        OwnerAni.CrossFade("InStand01");
		OwnerAni.CrossFadeQueued("Stand01", 0, QueueMode.CompleteOthers);
    }

    public void PlayInStand2()
    {
        OwnerAni.CrossFade("InStand02");
		OwnerAni.CrossFadeQueued("Stand02", 0, QueueMode.CompleteOthers);
    }

    public void PlayStandAction()
    {
        OwnerAni.CrossFade("StandAction");
		OwnerAni.CrossFadeQueued(Stand, 0, QueueMode.CompleteOthers);
    }

    public void PlayStand1()
    {
        OwnerAni.CrossFade( "Stand01" );
    }

    public void PlayStand2()
    {
        OwnerAni.CrossFade( "Stand02" );
    }

    public void PlayIdlePose()
    {
        OwnerAni.CrossFade("IdlePose");
    }

	/// <summary>
	/// Plays any registered state and queues Stand to start once the other states stop. It does not
	/// touch m_CurMoveType.
	/// </summary>
	public void ChangePlayerAnimation(string ani)
	{
		OwnerAni.CrossFade(ani);
		OwnerAni.CrossFadeQueued(Stand, 0, QueueMode.CompleteOthers);
	}

	/// <summary>
	/// ModelDisplay面板里播放的动作
	/// </summary>
	public void PlayTryOnAnimation1()
	{
		// Stopping a try-on clip that is already playing makes the cross-fade start it over from
		// the first frame instead of continuing it.
		if ( IsPlaying("TryOnAnimation1"))
		{
			Stop("TryOnAnimation1");
		}
		OwnerAni.CrossFade("TryOnAnimation1");
		OwnerAni.CrossFadeQueued(Stand, 0, QueueMode.CompleteOthers);
	}

	public void PlayTryOnAnimation2()
	{
		if ( IsPlaying("TryOnAnimation2"))
		{
			Stop("TryOnAnimation2");
		}
		OwnerAni.CrossFade("TryOnAnimation2");
		OwnerAni.CrossFadeQueued(Stand, 0, QueueMode.CompleteOthers);
	}

	public void PlayTryOnAnimation3()
	{
		if ( IsPlaying("TryOnAnimation3"))
		{
			Stop("TryOnAnimation3");
		}

		OwnerAni.CrossFade("TryOnAnimation3");
		OwnerAni.CrossFadeQueued(Stand, 0, QueueMode.CompleteOthers);
	}

	public void PlayTryOnAnimation4()
	{
		if ( IsPlaying("TryOnAnimation4"))
		{
			Stop("TryOnAnimation4");
		}
		OwnerAni.CrossFade("TryOnAnimation4");
		OwnerAni.CrossFadeQueued(Stand, 0, QueueMode.CompleteOthers);
	}

	public void PlayDanceMiss()
	{
		// Besides fading to the miss clip, this raises the dance-stand loop from layer 1 to layer
		// 3, over the layer 2 dance steps. The GetClip test skips that when AttachDanceStandAni
		// never registered the clip.
		m_IsDancing = false;

		bool isMan = m_OwnerPlayer.PlayerAttr.AttrData.IsBoy();

		OwnerAni.CrossFade( AnimationLoader.GetDanceMissAni(isMan) );
		
		string danceStandAni = AnimationLoader.GetDanceStandAni(isMan);
		if ( OwnerAni.GetClip(danceStandAni))
		{
			OwnerAni[danceStandAni].layer = 3;
		}

	}

	public void UndoPlayDanceMiss()
	{
		// Restores the dance-stand loop to layer 1, undoing the raise made by PlayDanceMiss.
		string danceStandAni = AnimationLoader.GetDanceStandAni(m_OwnerPlayer.PlayerAttr.AttrData.IsBoy());
		if ( OwnerAni.GetClip(danceStandAni))
		{
			OwnerAni[danceStandAni].layer = 1;
		}

		m_IsDancing = true;

	}

	public void PlayerJustStand()
	{
		OwnerAni.CrossFade( Stand );
		// When a clip is removed, its name leaves the list and i steps back, so the element that
		// shifts into slot i is not skipped. With ["Walk","Walk"], the first pass removes the clip
		// and one entry; the second entry finds no clip and stays in the list.
		for( int i = 0; i < m_AllAni.Count; i++ )
		{
			string ani = m_AllAni[i];
			AnimationClip animationClip = OwnerAni.GetClip( ani );
			if ( animationClip != null )
			{
				OwnerAni.RemoveClip( animationClip );
				m_AllAni.Remove( ani );
				i--;
			}
		}
	}

	/// <summary>
	/// EventParam holds the step index, the music BPM and the sex. The step's clip is added, along
	/// with the one two steps ahead (and the next one when starting at step 0). The step two back
	/// is removed, so at most about three steps stay registered at a time.
	/// </summary>
	public void OnPlayDanceAni(TimeEventElement timeEvent)
	{
		// 第几个动作
		int index = (int)timeEvent.EventParam[0];
		// 动作播放速度,是音乐BPM值(即1分钟内的节拍),基础节拍值为120,要播放出来给玩家看的舞蹈基准速度
		float playSpeed = (float)timeEvent.EventParam[1];
		bool isBoy = (bool)timeEvent.EventParam[2];
		float fBlend = 0.3f;
		float offset = 0.0f;
		List<AniState> states = (!isBoy) ? s_GirlDanceStates : s_BoyDanceStates;
		AniState animationState = states[index];
		AnimationClip clip = AnimationLoader.GetAnimation(animationState.Motion);
		OwnerAni.AddClip(clip, animationState.Name);

		// Step 0 also loads step 1 here, because no earlier event has pre-added it; from step 1
		// on, each step was added two events ahead.
		if (0 == index && index + 1 < states.Count)
		{
			AniState nextAnimationState = states[index + 1];
			AnimationClip nextClip = AnimationLoader.GetAnimation(nextAnimationState.Motion);
			OwnerAni.AddClip(nextClip, nextAnimationState.Name);
		}
		if (index + 2 < states.Count)
		{
			AniState next2AnimationState = states[index + 2];
			AnimationClip next2Clip = AnimationLoader.GetAnimation(next2AnimationState.Motion);
			OwnerAni.AddClip(next2Clip, next2AnimationState.Name);
		}

		if (index > 0)
		{
			// The ratio turns clip time into real seconds at this song's tempo. At 60 BPM with a
			// previous Speed of 1, the ratio is 120/60/1 = 2; an Offest of 0.25 on a 4 s clip
			// gives an offset of 2, and a previous Duration of 0.1 on a 4 s clip gives a 0.8 s
			// blend. Step 0 keeps offset 0 and blend 0.3.
			float ratio = s_AniBpm / playSpeed / states[index - 1].Speed;
			offset = animationState.Offest * animationState.Length * ratio;
			fBlend = states[index - 1].Duration * states[index - 1].Length * ratio;
		}
		if ( index > 1)
		{
			// 移除前两个动作
			AniState preAnimationState = states[index - 2];
			OwnerAni.RemoveClip(preAnimationState.Name);
		}

		// 下一个动作Layer为2
		AnimationState curState = OwnerAni[animationState.Name];
		// At 60 BPM with a step Speed of 1, the state plays at 1 × 60 / 120 = 0.5, half speed.
		curState.speed = animationState.Speed * playSpeed / s_AniBpm;
		curState.time = offset;
		curState.wrapMode = WrapMode.Once;
		curState.weight = 1;
		curState.layer = 2;
		// StopSameLayer fades out only other layer 2 states, so the previous step blends away
		// while stand and miss states on other layers are left running.
		OwnerAni.CrossFade(animationState.Name, fBlend, PlayMode.StopSameLayer);
	}

	public void RemoveAllAnimation()
	{
		OwnerAni.CrossFade(Stand);
		for( int i = 0; i < m_AllAni.Count; i++ )
		{
			string ani = m_AllAni[i];
			AnimationClip animationClip = OwnerAni.GetClip( ani );
			if ( animationClip != null )
			{
				OwnerAni.RemoveClip( animationClip );
				m_AllAni.Remove( ani );
				i--;
			}
		}
	}

	public void RemoveNoviceTeachAni()
	{
		OwnerAni.CrossFade( Stand );
		for( int i = 0; i < m_NoviceTeachAnis.Count; i++ )
		{
			string ani = m_NoviceTeachAnis[i];
			AnimationClip animationClip = OwnerAni.GetClip( ani );
			if ( animationClip != null )
			{
				OwnerAni.RemoveClip( animationClip );
				m_NoviceTeachAnis.Remove( ani );
				i--;
			}
		}
	}
	
	/// <summary>
	/// The controller file is looked for under the app directory first and under the backup
	/// directory when missing there. A sequence header must come before any "[Name]" line and a
	/// "[Name]" line before its keys, or the null list or element throws; lines that match no
	/// prefix are ignored.
	/// </summary>
	public static void PrepareDanceRoomAni(string musicName)
	{
		s_BoyDanceStates.Clear();
		s_GirlDanceStates.Clear();

		string musicController = GlobalDefine.AppDir + GlobalDefine.s_AniMidDir + "/" + "Controller" + "/" + musicName + "_s";
		if (!File.Exists(musicController))
		{
			musicController = GlobalDefine.BakDir + GlobalDefine.s_AniMidDir + "/" + "Controller" + "/" + musicName + "_s";
		}
		using (StreamReader sr = new StreamReader(musicController, GlobalDefine.DefaultEncoding))
		{
			AniState element = null;
			List<AniState> states = null;
			string str = null;
			while((str = sr.ReadLine()) != null)
			{
				str = str.Trim();
				if (str.StartsWith("--- BOY SEQUENCE ---"))
				{
					states = s_BoyDanceStates;
				}
				else if (str.StartsWith("--- GIRL SEQUENCE ---"))
				{
					states = s_GirlDanceStates;
				}
				else if (str.StartsWith("["))
				{
					element = new AniState();
					// Drops the first and last characters, so "[Step1]" becomes "Step1".
					element.Name = str.Substring(1, str.Length - 2).Trim();
					states.Add(element);
				}
				else if (str.StartsWith("Speed:"))
				{
					// Invariant culture makes '.' the decimal separator whatever the device locale
					// is.
					element.Speed = float.Parse(str.Remove(0, 6), System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (str.StartsWith("Motion:"))
				{
					// Strips the upper-case ".FBX" extension and lowercases the rest to form the
					// name AnimationLoader is asked for.
					element.Motion = str.Remove(0, 7).Replace(".FBX", string.Empty).ToLower();
				}
				else if (str.StartsWith("Duration:"))
				{
					element.Duration = float.Parse(str.Remove(0, 9), System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (str.StartsWith("ExitTime:"))
				{
					element.ExitTime = float.Parse(str.Remove(0, 9), System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (str.StartsWith("Offset:"))
				{
					element.Offest = float.Parse(str.Remove(0, 7), System.Globalization.CultureInfo.InvariantCulture);
				}
			}
			sr.Close();
		}
	}

	/// <summary>
	/// Starts the win and lose loads for both sexes one at a time, yielding a frame until each is
	/// ready; every loader is queued for ReleaseDanceRoomAni.
	/// </summary>
	public static IEnumerator LoadTeamDanceExtraAni()
	{
		List<string> teamAnis = new List<string>();
		teamAnis.Add( AnimationLoader.GetWinAni(true) );
		teamAnis.Add( AnimationLoader.GetWinAni(false) );
		teamAnis.Add( AnimationLoader.GetWin2Ani(true) );
		teamAnis.Add( AnimationLoader.GetWin2Ani(false) );
		teamAnis.Add( AnimationLoader.GetLoserAni(true) );
		teamAnis.Add( AnimationLoader.GetLoserAni(false) );
		teamAnis.Add( AnimationLoader.GetLoser2Ani(true) );
		teamAnis.Add( AnimationLoader.GetLoser2Ani(false) );

		AnimationLoader aniLoader = null;
		for (int i = 0; i < teamAnis.Count; ++i)
		{
			aniLoader = AnimationLoader.LoadAnimation(teamAnis[i]);
			s_DanceAniLoader.Enqueue(aniLoader);
			while (!aniLoader.AssetReady)
			{
				yield return null;
			}
		}
	}
	
	/// <summary>
	/// Must run after PrepareDanceRoomAni, because LoadDanceAni walks the parsed lists and their
	/// Motion names. The nested coroutines are pumped by hand, with a frame yielded for each of
	/// their steps.
	/// </summary>
	public static IEnumerator LoadDanceRoomAni()
	{
		AnimationLoader aniLoader = AnimationLoader.LoadAnimation(AnimationLoader.GetDanceStandAni(true));
		s_DanceAniLoader.Enqueue(aniLoader);
		while (!aniLoader.AssetReady)
		{
			yield return null;
		}
		aniLoader = AnimationLoader.LoadAnimation(AnimationLoader.GetDanceStandAni(false));
		s_DanceAniLoader.Enqueue(aniLoader);
		while (!aniLoader.AssetReady)
		{
			yield return null;
		}
		aniLoader = AnimationLoader.LoadAnimation(AnimationLoader.GetDanceMissAni(true));
		s_DanceAniLoader.Enqueue(aniLoader);
		while (!aniLoader.AssetReady)
		{
			yield return null;
		}
		aniLoader = AnimationLoader.LoadAnimation(AnimationLoader.GetDanceMissAni(false));
		s_DanceAniLoader.Enqueue(aniLoader);
		while (!aniLoader.AssetReady)
		{
			yield return null;
		}
		IEnumerator itor = LoadDanceAni(s_BoyDanceStates);
		while (itor.MoveNext())
		{
			yield return null;
		}
		itor = LoadDanceAni(s_GirlDanceStates);
		while (itor.MoveNext())
		{
			yield return null;
		}
	}

	/// <summary>
	/// Clears both sequences, so RemoveDanceRoomAni has to run before this on any player to still
	/// find the step names to remove.
	/// </summary>
	public static void ReleaseDanceRoomAni()
	{
		s_BoyDanceStates.Clear();
		s_GirlDanceStates.Clear();
		while (s_DanceAniLoader.Count > 0)
		{
			AnimationLoader aniLoader = s_DanceAniLoader.Dequeue();
			aniLoader.ReleaseAnimation();
		}
	}

	public void RemoveDanceRoomAni()
	{
		// Each clip is removed by name only when present, so calling this on a player that never
		// entered the dance room does nothing.
		string danceStandAni = AnimationLoader.GetDanceStandAni(m_OwnerPlayer.PlayerAttr.AttrData.IsBoy());
		if (OwnerAni.GetClip(danceStandAni) != null )
		{
			OwnerAni.RemoveClip( danceStandAni );
		}
		
		string danceMissAni = AnimationLoader.GetDanceMissAni(m_OwnerPlayer.PlayerAttr.AttrData.IsBoy());
		if (OwnerAni.GetClip(danceMissAni) != null )
		{
			OwnerAni.RemoveClip( danceMissAni );
		}
		
		List<AniState> states = (!m_OwnerPlayer.PlayerAttr.AttrData.IsBoy()) ? s_GirlDanceStates : s_BoyDanceStates;
		for(int i = 0; i < states.Count; ++i)
		{
			if (OwnerAni.GetClip(states[i].Name) != null)
			{
				OwnerAni.RemoveClip(states[i].Name);
			}
		}
	}

	/// <summary>
	/// Loads each step in order and waits for it, because each step's timing depends on the
	/// previous step's Length, which is only known once that clip has loaded.
	/// </summary>
	static IEnumerator LoadDanceAni(List<AniState> danceStates)
	{
		for (int i = 0; i < danceStates.Count; ++i)
		{
            AnimationLoader aniLoader = AnimationLoader.LoadAnimation(danceStates[i].Motion);
			s_DanceAniLoader.Enqueue(aniLoader);
            while (!aniLoader.AssetReady)
            {
                yield return null;
            }
			danceStates[i].Length = aniLoader.GetAnimation().length;
			// 为了防止退出时间过长，而导致的提前跳转
			float fExitLen = 1f - danceStates[i].ExitTime;
			if (danceStates[i].Duration > fExitLen)
			{
				danceStates[i].Duration = fExitLen;
			}
			if (i > 0)
			{
				// Position is a running start time: the previous step's start plus its clip
				// seconds from Offest to ExitTime, scaled to the song's BPM. For a 4 s clip with
				// ExitTime 0.9 and Offest 0.1 that is 3.2 s; at 120 BPM with Speed 1 it adds 3.2,
				// and at 60 BPM it adds 6.4. The BPM is read from MatchLogic.matchlogic at load
				// time.
				float fPreLength = danceStates[i - 1].Length * (danceStates[i - 1].ExitTime - danceStates[i - 1].Offest);
				float fPreRatio = s_AniBpm / MatchLogic.matchlogic.MatchMusicInfo.MusicBpm / danceStates[i - 1].Speed;
				danceStates[i].Postion = danceStates[i - 1].Postion + fPreLength * fPreRatio;
			}
        }
	}
}
