/*
 * Protobuf message body reporting a round number, a mark, per-mode round info and an MD5 digest
 * built by MD5Encrypt.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ReportRoundInfoReq : ProtoBody
    {
        [ProtoMember(1)]
        public int curRound;

        [ProtoMember(2)]
        public int mark;

        [ProtoMember(3)]
        public List<ModeRoundInfo> listInfo = new List<ModeRoundInfo>();

        [ProtoMember(4)]
        public byte[] md5Bytes;

        /// <summary>
        /// Joins checkCode, the three enums as ints, musicId, curRound and mark with underscores,
        /// for example "abc_1_2_0_7_3_900", then returns the 16-byte MD5 hash of its UTF-8 bytes.
        /// listInfo plays no part, and the caller must store the result in md5Bytes itself.
        /// </summary>
        public byte[] MD5Encrypt(string checkCode, EDanceMode mode, EDifficulty difficulty, EPlayWay playWay, int musicId)
        {
            string text = checkCode + "_" + (int)mode + "_" + (int)difficulty + "_" + (int)playWay + "_" + musicId + "_" + curRound + "_" + mark;
            using (MD5 md5 = MD5.Create())
            {
                return md5.ComputeHash(Encoding.UTF8.GetBytes(text));
            }
        }
    }
}
