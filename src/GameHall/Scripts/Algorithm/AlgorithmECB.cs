/*
 * Encrypts and decrypts text with TripleDES in ECB mode and PKCS7 padding. Encrypt turns the text
 * into UTF-16 bytes, encrypts them and returns Base64, and Decrypt undoes each step in reverse.
 * Both methods read one shared static key, and the EcbKey setter replaces it for every later call.
 */
using System;
using System.Text;
using System.Security.Cryptography;

/// <summary>
/// 常规 ECB 算法
/// </summary>
public class AlgorithmECB
{
    /// <summary>
    /// Both methods read this key, so a string only decrypts while the same value is in place as
    /// when it was encrypted.
    /// </summary>
    static string s_EcbKey = "ECB_KEY_PLACEHOLDER_0000";

    /// <summary>
    /// The property only has a setter, so the current key cannot be read back through it.
    /// </summary>
    public static string EcbKey
    {
        set
        {
            s_EcbKey = value;
        }
    }

    /// <summary>
    /// 加密
    /// </summary>
    /// <param name="strContent"></param>
    /// <returns></returns>
    public static string Encrypt(string strContent)
    {
        // 转成字节后用的是 unicode 编码，那么加解密的时候也要用它
        byte[] toEncryptArray = Encoding.Unicode.GetBytes(strContent);
        // 密钥转换成传统的 Byte 数据
        byte[] keyArray = Encoding.ASCII.GetBytes(s_EcbKey);
        // Each call builds a new provider, so nothing carries over between calls. The key's ASCII
        // bytes must be 16 or 24 long, or setting Key throws.
        TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
        tdes.Key = keyArray;
        tdes.Mode = CipherMode.ECB;
        tdes.Padding = PaddingMode.PKCS7;

        ICryptoTransform tr = tdes.CreateEncryptor();
        byte[] resultArray = tr.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
        return Convert.ToBase64String(resultArray, 0, resultArray.Length);
    }

    /// <summary>
    /// 解密
    /// </summary>
    /// <param name="strContent"></param>
    /// <returns></returns>
    public static string Decrypt(string strContent)
    {
        // Input that is not valid Base64 throws a FormatException before any decryption starts.
        byte[] toEncryptArray = Convert.FromBase64String(strContent);
        //密钥转换成传统的Byte数据
        byte[] keyArray = Encoding.ASCII.GetBytes(s_EcbKey);
        TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
        tdes.Key = keyArray;
        tdes.Mode = CipherMode.ECB;
        tdes.Padding = PaddingMode.PKCS7;

        ICryptoTransform tr = tdes.CreateDecryptor();
        byte[] resultArray = tr.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
        // This decodes as UTF-16 to match Encrypt; decoding with any other encoding would not give
        // back the original text.
        return Encoding.Unicode.GetString(resultArray);
    }
}
