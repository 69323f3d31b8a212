/*
 * Sends attributes of mixed types as text and restores them. Encode runs before protobuf-net
 * writes the message and copies AttrsDict into m_Attrs, while Merge updates both dictionaries at
 * once. AttrsDict is not serialized, so a receiver must call Decode to refill it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerAttrClientNtf : ProtoBody
    {
        // each attribute travels as "<TypeCode>:<invariant text>" so that Decode gives back the value's own type
        [ProtoMember(1)]
        private Dictionary<string, string> m_Attrs = new Dictionary<string, string>();

        public Dictionary<string, object> AttrsDict = new Dictionary<string, object>();

        [ProtoBeforeSerialization]
        private void Encode()
        {
            foreach (KeyValuePair<string, object> kv in AttrsDict)
            {
                if (kv.Value != null)
                {
                    // Example: an int 5 has TypeCode.Int32, which is 9, giving the entry "9:5";
                    // null values are skipped.
                    m_Attrs[kv.Key] = (int)Convert.GetTypeCode(kv.Value) + ":" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                }
            }
        }

        public void Merge(Dictionary<string, object> attrDic)
        {
            foreach (KeyValuePair<string, object> kv in attrDic)
            {
                // A null value still replaces the live entry but adds nothing to m_Attrs.
                AttrsDict[kv.Key] = kv.Value;
                if (kv.Value != null)
                {
                    m_Attrs[kv.Key] = (int)Convert.GetTypeCode(kv.Value) + ":" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                }
            }
        }

        public void Decode()
        {
            foreach (KeyValuePair<string, string> kv in m_Attrs)
            {
                // Splitting at the first colon keeps colons inside the text intact; an entry with
                // no colon makes Substring throw.
                int split = kv.Value.IndexOf(':');
                TypeCode code = (TypeCode)int.Parse(kv.Value.Substring(0, split));
                AttrsDict[kv.Key] = Convert.ChangeType(kv.Value.Substring(split + 1), code, CultureInfo.InvariantCulture);
            }
        }
    }
}
