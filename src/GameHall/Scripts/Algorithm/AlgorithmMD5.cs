/*
 * Computes MD5 digests of a string, a file or a byte array. The string method returns the raw 16
 * bytes. The file and byte-array methods return 32 uppercase hex characters, and they return an
 * empty string for a missing file or a null array.
 */
using System.Text;
using System.IO;
using System.Security.Cryptography;

/// <summary>
/// 常规 MD5 算法
/// </summary>
public class AlgorithmMD5
{
    public static byte[] MD5Hash(string hashContent)
    {
        MD5 md5 = MD5.Create();
        // Encoding.Default is the platform's default encoding, so which bytes get hashed, and so
        // the digest, depend on that setting.
        byte[] result = md5.ComputeHash(Encoding.Default.GetBytes(hashContent));
        return result;
    }

    /// <summary>
    /// 读文件内容进行 md5
    /// </summary>
    /// <param name="filePath"></param>
    /// <returns></returns>
    public static string FileMD5(string filePath)
    {
        // A missing file gives string.Empty instead of throwing.
        if (!File.Exists(filePath)) { return string.Empty; }
        StringBuilder hashValue = new StringBuilder();
        using (MD5 md5 = MD5.Create())
        {
            using (FileStream fs = File.OpenRead(filePath))
            {
                byte[] result = md5.ComputeHash(fs);
                for (int i = 0; i < result.Length; i++)
                {
                    // X2 writes each byte as two uppercase hex digits; for example 0x0A becomes
                    // "0A", so 16 bytes make 32 characters.
                    hashValue.Append(result[i].ToString("X2"));
                }
            }
        }
        return hashValue.ToString();
    }

    public static string BytesMD5(byte[] szContent)
    {
        // Null gives string.Empty, but an empty array still produces the full 32-character digest
        // of zero bytes.
        if (szContent == null) { return string.Empty; }
        StringBuilder hashValue = new StringBuilder();
        using (MD5 md5 = MD5.Create())
        {
            byte[] result = md5.ComputeHash(szContent);
            for (int i = 0; i < result.Length; i++)
            {
                hashValue.Append(result[i].ToString("X2"));
            }
        }
        return hashValue.ToString();
    }
}
