/*
 * Converts text to and from Base64-encoded DES ciphertext under one fixed key. Decrypt reverses
 * Encrypt because both use UTF-16 text bytes and pass the same bytes as key and IV, and each
 * returns its input unchanged when any step throws.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;

namespace 传感器监控软件.加密
{
    /// <summary>
    /// 数据加密解密类
    /// </summary>
    public static class JiaJieMI
    {
        //默认密钥
        private static string encryptKey = "KEY0";
        public static string Encrypt(string str)
        {
            try
            {
                // DES needs an 8-byte key, so the key string must encode to 8 UTF-16 bytes, that
                // is four characters. The same bytes also serve as the IV.
                byte[] key = System.Text.Encoding.Unicode.GetBytes(encryptKey);
                byte[] data = System.Text.Encoding.Unicode.GetBytes(str);
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();

                MemoryStream MStream = new MemoryStream();

                CryptoStream CStream = new CryptoStream(MStream, des.CreateEncryptor(key, key), CryptoStreamMode.Write);

                CStream.Write(data, 0, data.Length);
                // Writes the padded last block; without it MStream would lack the final block.
                CStream.FlushFinalBlock();
                byte[] temp_str = MStream.ToArray();
                CStream.Close();
                MStream.Close();
                return (Convert.ToBase64String(temp_str));
            }
            catch
            {
                return (str);
            }
        }

        public static string Decrypt(string str)
        {
            try
            {
                byte[] key = System.Text.Encoding.Unicode.GetBytes(encryptKey);
                // Input that isn't valid Base64 throws here and is returned as-is by the catch.
                byte[] data = Convert.FromBase64String(str);
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();

                MemoryStream MStream = new MemoryStream();

                CryptoStream CStream = new CryptoStream(MStream, des.CreateDecryptor(key, key), CryptoStreamMode.Write);

                CStream.Write(data, 0, data.Length);
                CStream.FlushFinalBlock();
                byte[] temp_str = MStream.ToArray();
                CStream.Close();
                MStream.Close();
                return (System.Text.Encoding.Unicode.GetString(temp_str));
            }
            catch
            {
                return (str);
            }
        }
    }
}
