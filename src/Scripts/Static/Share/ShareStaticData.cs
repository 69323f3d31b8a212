using ProtoBuf;
using System;
using UnityEngine;

namespace StaticData
{
    /// <summary>
    /// Member numbers 1 to 3 are the protobuf wire tags, and changing them stops existing data from
    /// reading.
    /// </summary>
    [ProtoContract]
    public class ShareStaticData  
    {
		/// <summary>
		/// 达到特定的自身等级显示指定语句的文本
		/// </summary>
		[ProtoMember(1)]
		public readonly Int32 Level;
		/// <summary>
		/// 文本的奖励类型
		/// </summary>
		[ProtoMember(2)]
		public readonly String RewardResource;
		/// <summary>
		/// 文本显示
		/// </summary>
		[ProtoMember(3)]
		public readonly String ShowText;
    }
}
