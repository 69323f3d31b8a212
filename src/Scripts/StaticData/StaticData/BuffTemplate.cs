/*
 * Holds one buff definition read through protobuf-net and formats its description text. OnInit
 * must run before GetDesc. OnInit copies the non-empty values of Param1 to Param3 into ListParams,
 * and GetDesc uses that list to fill numbered placeholders before adding a duration suffix.
 */
using StaticData;
using System;
using System.Collections.Generic;
using Protocols;
namespace StaticData
{
    [global::ProtoBuf.ProtoContract]
    public class BuffStaticData
    {
        [global::ProtoBuf.ProtoMember(1)]
        public readonly int Id;

        [global::ProtoBuf.ProtoMember(2)]
        public readonly string Name;

        [global::ProtoBuf.ProtoMember(3)]
        public readonly string Path;

        [global::ProtoBuf.ProtoMember(4)]
        public readonly string Icon;

        [global::ProtoBuf.ProtoMember(5)]
        public readonly string Script;

        [global::ProtoBuf.ProtoMember(6)]
        public readonly string Param1;

        [global::ProtoBuf.ProtoMember(7)]
        public readonly string Param2;

        [global::ProtoBuf.ProtoMember(8)]
        public readonly string Param3;

        [global::ProtoBuf.ProtoMember(9)]
        public readonly string Desc;

        [global::ProtoBuf.ProtoMember(10)]
        public readonly int Type;

        [global::ProtoBuf.ProtoMember(11)]
        public readonly int Index;

        //当前解析的参数集合
        public List<string> ListParams = new List<string>();

        //附带时效的Desc
        public string GetDesc(int duration)
        {
            if (string.IsNullOrEmpty(Desc))
            {
                return string.Empty;
            }
            string tempstr = "";
            string ouputstr = Desc;
            int i = 0;
            // Placeholder {i} takes the i-th non-empty param, so an empty Param1 makes Param2 fill
            // {0}. Placeholders at or past ListParams.Count stay in the text unchanged.
            for (i = 0; i < ListParams.Count; i++)
            {
                tempstr = "{" + i.ToString() + "}";
                if (ouputstr.IndexOf(tempstr) >= 0)
                {
                    ouputstr = ouputstr.Replace(tempstr, ListParams[i]);
                }
            }
            // A negative duration marks a permanent buff, zero adds no suffix, and a positive
            // duration is written out in units.
            if (duration < 0)
            {
                ouputstr += "， Perm."; //永久BUFF
            }
            else if (duration > 0)
            {
                ouputstr += "，lasts for ";
                Dictionary<int, string> dictString = new Dictionary<int, string>();
                dictString.Add(86400, "d");
                dictString.Add(3600, "hr");
                dictString.Add(60, "m");
                dictString.Add(1, "s");
                // Units are visited largest first, as added, and each takes its whole count before
                // passing the remainder on. For example, 3725 gives 1hr with 125 left, then 2m
                // with 5 left, then 5s, stopping at zero: 1hr2m5s.
                foreach (KeyValuePair<int, string> pair in dictString)
                {
                    if (duration >= pair.Key)
                    {
                        ouputstr += string.Format("{0}{1}", duration / pair.Key, pair.Value);
                        duration = duration % pair.Key;
                    }
                    if (duration == 0)
                    {
                        break;
                    }
                }
            }
            return ouputstr;
        }

        //解析当前参数
        private void ParseParams()
        {
            // The list is filled only while empty, so a second OnInit call does not add the params
            // twice. ListParams has no ProtoMember, so it is not part of the serialized data.
            if (ListParams.Count == 0)
            {
                string[] tempstrs = { Param1, Param2, Param3 };
                foreach (string param in tempstrs)
                {
                    if (!string.IsNullOrEmpty(param))
                    {
                        ListParams.Add(param);
                    }
                }
            }
        }

        public void OnInit()
        {
            ParseParams();
        }
    }
}
