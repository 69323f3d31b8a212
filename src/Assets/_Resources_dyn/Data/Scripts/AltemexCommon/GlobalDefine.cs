/*
 * Holds process-wide static settings and filesystem paths. The base directories (AppDir, BakDir
 * and SharePhotoDir) are chosen by runtime platform on first read and then cached in private
 * fields. The *MidDir strings are relative suffixes that begin with a slash and are chained from
 * "/Res", to be appended to a base directory the way SharePhotoDir does. s_LogDir and s_ConfDir
 * read AppDir during static initialization, so the platform check runs as soon as the class is
 * first touched.
 */
using Protocols;
using System.Text;

public class GlobalDefine
{
	public GlobalDefine()
	{
		
	}
	
	/// <summary>
	/// Cache for AppDir. Its null initializer must stay above s_LogDir, because field initializers
	/// run in textual order and a later one would reset the value that AppDir has just cached.
	/// </summary>
	private static string s_AppDir = null;
	private static string s_BakDir = null;
	private static string s_SharePhotoDir = null;//分享的举手示意图片保存目录
	
	public static EThirdType s_ThirdType = EThirdType.Internal;
	public static float s_ResolutionX = 960;
	public static float s_ResolutionY = 540;
	public static float s_RoleManScale = 1.086f;
	public static int s_RoleNameMaxLength = 8;
	
	/// <summary>
	/// Resolved once at type initialization, not on every read. On Android this becomes the storage
	/// directory plus "/galmemex/Log".
	/// </summary>
	public static string s_LogDir = AppDir + "/Log";
	public static string s_ConfDir = AppDir + "/Config";
	
	public static string s_ResMidDir = "/Res";
	public static string s_BoneMidDir = s_ResMidDir;
	public static string s_SkinMidDir = s_ResMidDir;
	public static string s_ShaderMidDir = s_ResMidDir;
	/// <summary>
	/// These values are suffixes, not full paths. For example, s_DressMidDir becomes
	/// "/Res/Decorate/Dress".
	/// </summary>
	public static string s_DecorateMidDir = s_ResMidDir + "/Decorate";
	public static string s_DressMidDir = s_DecorateMidDir + "/Dress";
	public static string s_EffectMidDir = s_DecorateMidDir + "/Effect";
	public static string s_AniMidDir = s_ResMidDir + "/Animation";
	public static string s_MusicMidDir = s_ResMidDir + "/Music";
	public static string s_StageMidDir = s_ResMidDir + "/Stage";
	
	public static string s_UIWndMidDir = s_ResMidDir + "/UI";
	public static string s_UITexMidDir = s_UIWndMidDir + "/Texture";
	public static string s_AtlasMidDir = s_ResMidDir + "/Atlas";
	
	public static string s_StaDataMidDir = s_ResMidDir + "/StaticData";
	public static string s_PhotoMidDir = s_ResMidDir + "/Photo";
	public static string s_PhotoBigDir = s_PhotoMidDir + "/SavedBigPhoto";
	public static string s_PhotoThirdMidDir = s_PhotoMidDir + "/Third";
	public static string s_PhotoCacheMidDir = s_PhotoMidDir + "/Cache";
	public static string s_PhotoTmpMidDir = s_PhotoMidDir + "/Temp";
	public static string s_PhotoScreenShot = s_PhotoMidDir + "/ScreenShot";/*截图举手示意图片保存目录*/
	/// <summary>
	/// Resolves to "/Res/Photo/Temp/Face", while s_PhotoFaceMidDir below sits under Cache as
	/// "/Res/Photo/Cache/Face".
	/// </summary>
	public static string s_PhotoStrangeFaceMidDir = s_PhotoTmpMidDir + "/Face";
	public static string s_PhotoFaceMidDir = s_PhotoCacheMidDir + "/Face";
	public static string s_PhotoProfileDir = s_PhotoCacheMidDir + "/Profile";

	public static string s_PersonalPhotoWallDir = s_PhotoCacheMidDir + "/PersonalWall";
	public static string s_StrangePhotoWallDir = s_PhotoCacheMidDir + "/StrangeWall";
	
	public static string PHOTO_EXTENSION = ".png";
	
	public static EPlayerLocation s_CurPlayerLocation = EPlayerLocation.WORLD;

	
	public static string AppDir
	{
		get
		{
			// Resolved lazily on first read. Web players, macOS and iOS use persistentDataPath,
			// Android uses the storage directory plus "/galmemex", and every other platform uses
			// the folder above the data folder.
			if(s_AppDir == null)
			{
				if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsWebPlayer
					|| UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXWebPlayer
					|| UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXPlayer
					|| UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
				{
					s_AppDir = UnityEngine.Application.persistentDataPath;
				}
				else if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
				{
					s_AppDir = PCommonLogic.GetStorageDir() + "/galmemex";
				}
				else
				{
					s_AppDir = UnityEngine.Application.dataPath + "/..";
				}
			}
			
			return s_AppDir;
		}
	}
	
	public static string BakDir
	{
		get
		{
			// On iOS this is the folder above the data path; every other platform reuses AppDir.
			if(s_BakDir == null)
			{
				if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
				{
					s_BakDir = UnityEngine.Application.dataPath + "/..";
				}
				else
				{
			      	s_BakDir = AppDir;
				}	
			}
			
			return s_BakDir;
		}
	}
	
	public static Encoding DefaultEncoding
	{
		get
		{
			return Encoding.UTF8;
		}
	}
	
	public static string SharePhotoDir
	{
		get
		{
			if(s_SharePhotoDir == null)
			{
				// On Android this is the DCIM folder of the SD card directory; elsewhere the
				// folder sits under AppDir + "/Res/Photo".
				if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
				{
					s_SharePhotoDir = PCommonLogic.GetAndroidSDCardDir() + "/DCIM/galmemexScreenShot";
				}
				else
				{
					s_SharePhotoDir = AppDir + s_PhotoMidDir + "/galmemexScreenShot";
				}
			}
			
			return s_SharePhotoDir;
		}
	}
	
	public static bool FirstTimeEnterWorld = true;
}
