/*
 * User profile data parsed from a JSON string into public fields. MMInfo.Serialize strips
 * backslashes, decodes the text with MiniJSON into a Hashtable and copies each known key that is
 * present; keys that are absent or fail to parse leave earlier values in place. HasLoaded is set
 * only when decoding succeeds. MMSelfInfo runs the base parse first, then decodes the text again
 * for its own extra fields and derives a constellation from the birthday.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Protocols;
using UnityEngine;

/// <summary>
/// 陌陌用户信息
/// </summary>
public class MMInfo
{
    /// <summary>
    /// Set true by Serialize after a decoded profile has been applied; it stays false if decoding
    /// never succeeds.
    /// </summary>
    public bool HasLoaded= false;

    /// <summary>
    /// 陌陌的性别
    /// </summary>
    public ESex MMSex;

    /// <summary>
    /// 陌陌的名称
    /// </summary>
    public string MMName = string.Empty;

    /// <summary>
    /// 陌陌的年龄
    /// </summary>
    public int MMAge;

    /// <summary>
    /// 是否是大会员
    /// </summary>
    public bool IsMMBigVIP;

    /// <summary>
    /// 是否是小会员
    /// </summary>
    public bool IsMMVIP;

    public int MMVIPLevel;

    public int MMRegTime = 0;

    /// <summary>
    /// 陌陌大图片URL
    /// </summary>
    public List<string> MMLargePhotos = new List<string>();
   
    /// <summary>
    /// 陌陌小图片URL
    /// </summary>
    public List<string> MMSmallPhotos = new List<string>();

    /// <summary>
    /// 陌陌的星座名称
    /// </summary>
    public string ConstellationName = string.Empty;

    /// <summary>
    /// 用户类型，通过此参数来进行操作权限管理
    /// </summary>
    public EMMUserType UserType = EMMUserType.Guest;

    /// <summary>
    /// 陌陌的个性签名
    /// </summary>
    public string MMSign = string.Empty;

    /// <summary>
    /// 陌陌的ID
    /// </summary>
    public string UserID = string.Empty;

    /// <summary>
    /// 陌陌用户的城市
    /// </summary>
    public string City = string.Empty;

    /// <summary>
    /// 序列化玩家信息
    /// </summary>
    public virtual void Serialize(string userInfo)
    {
        // Every backslash is removed before decoding, including any that escape characters inside
        // values.
        userInfo = userInfo.Replace("\\", string.Empty);
        // A result that is not a Hashtable, such as a top-level JSON array, is handled like a
        // failed decode.
        var info = MiniJSON.jsonDecode(userInfo) as Hashtable;
        if (info != null)
        {
            if (info.ContainsKey("name"))
                MMName =info["name"] as string ?? string.Empty;


            if (info.ContainsKey("city"))
                City = info["city"] as string ?? string.Empty;

            // Only the exact string "M" gives Male; any other value, or a non-string, gives
            // Female.
            if (info.ContainsKey("sexType"))
                this.MMSex = (info["sexType"] as string == "M" ? ESex.Male : ESex.Female);

            if (info.ContainsKey("constellationName"))
                this.ConstellationName = info["constellationName"] as string ?? string.Empty;

            // age is parsed from the value's ToString, so a numeric JSON value works. vipLevel and
            // reg_time use as string, so only string values update them.
            int outValue = 0;
            if (info.ContainsKey("age") && int.TryParse(info["age"].ToString(), out outValue))
                this.MMAge = outValue;

            if (info.ContainsKey("vipLevel") && int.TryParse(info["vipLevel"] as string, out outValue))
            {
                MMVIPLevel = outValue;
				UnityEngine.Debug.Log("vipLevel:::"+ MMVIPLevel);
            }


            if (info.ContainsKey("reg_time") && int.TryParse(info["reg_time"] as string, out outValue))
            {
                MMRegTime = outValue;
            }


            // A Hashtable returns null for a missing key, so an absent array leaves the list
            // emptied. Non-string entries are skipped.
            var largephotos = info["largephoto"] as ArrayList;
            MMLargePhotos.Clear();
            if(largephotos != null)
            {
                for (int i = 0; i < largephotos.Count; i++)
                {
                    string photo = largephotos[i] as string;
                    if (photo != null)
                    {
                        MMLargePhotos.Add(photo);
                    }
                }
            }
           
            var smallPhotos = info["smallphoto"] as ArrayList;
            MMSmallPhotos.Clear();
            if(smallPhotos != null)
            {
                for (int i = 0; i < smallPhotos.Count; i++)
                {
                    string photo = smallPhotos[i] as string;
                    if (photo != null)
                    {
                        MMSmallPhotos.Add(photo);
                    }
                }
            }
            // Set true only for the exact string "1", the same rule that vip uses below.
            if (info.ContainsKey("bir_r"))
                this.IsMMBigVIP = info["bir_r"] as string == "1";

            // "2" maps to BindGuest, "3" to NormalUser and anything else to Guest. The event is
            // broadcast only when the key is present.
            if (info.ContainsKey("usertype"))
            {
                var type = info["usertype"] as string;
                if(type == "2")
                {
                    this.UserType = EMMUserType.BindGuest;
                }
                else if(type == "3")
                {
                    this.UserType = EMMUserType.NormalUser;
                }else
                {
                    this.UserType = EMMUserType.Guest;
                }
                EventManager.BroadcastL2UEvent("L2U_Friend_GetMMUseType", MessengerMode.DONT_REQUIRE_LISTENER);
            }
                

            if (info.ContainsKey("vip"))
            {
                this.IsMMVIP = (info["vip"] as string == "1");
                UnityEngine.Debug.Log("IsMMVIP:::" + this.IsMMVIP);
            }
                
            if (info.ContainsKey("sign"))
                MMSign = info["sign"] as string ?? string.Empty;

            if (info.ContainsKey("userId"))
                UserID = info["userId"] as string ?? string.Empty;

            HasLoaded = true;
        }
        else
        {
            // On failure, every field keeps its previous value and HasLoaded is left as it was.
            Debug.LogError("==mmInfo error:" + userInfo);
        }
    }
}

/// <summary>
/// 玩家自己的陌陌信息
/// </summary>
public class MMSelfInfo : MMInfo
{
    /// <summary>
    ///陌陌星座
    /// </summary>
    public EConstellation Constellation;

    /// <summary>
    /// 陌陌生日
    /// </summary>
    public DateTime Birthday = DateTime.MinValue;

    /// <summary>
    /// 陌陌版本
    /// </summary>
    public string PVersion = string.Empty;

    public override void Serialize(string userInfo)
    {
        UnityEngine.Debug.Log("==mmSelfInfo: " + userInfo);
        base.Serialize(userInfo);
        // This decodes the caller's original text, because the base method's Replace only rebinds
        // its own parameter. If backslashes make that text undecodable, the extra fields are
        // skipped.
        var info = MiniJSON.jsonDecode(userInfo) as Hashtable;
        if (info != null)
        {
            if (info.ContainsKey("pversion"))
                PVersion = info["pversion"] as string ?? string.Empty;
            
            // The constellation is computed even without a usable birthday. A missing key uses
            // 1990-01-01, while a present but unparsable value leaves DateTime.MinValue, because
            // TryParse resets its out argument. Birthday itself changes only on a successful
            // parse.
            DateTime birthDate = DateTime.Parse("1990-01-01");
            if (info.ContainsKey("birthday") && DateTime.TryParse(info["birthday"] as string, out birthDate))
                Birthday = birthDate;
            this.Constellation = GlobalFunc.CalcConstellation(birthDate);
        }
    }
}
