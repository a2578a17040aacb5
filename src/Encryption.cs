/*
 * Converts strings to and from Base64 ciphertext with TripleDES in ECB mode and PKCS7 padding,
 * keyed by the UTF-8 bytes of a caller-supplied key string. Decrypt undoes Encrypt only when given
 * the same key. DefaultKey is one such key string.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace elriLix
{
    public static class Encryption
    {
        public static readonly string DefaultKey = "123456789012345678901234";

        public static string Encrypt(string input, string key)
        {
            byte[] inputArray = UTF8Encoding.UTF8.GetBytes(input);
            TripleDESCryptoServiceProvider tripleDES = new TripleDESCryptoServiceProvider();
            // The key's UTF-8 bytes become the TripleDES key, so their count must be a length the
            // provider accepts (16 or 24 bytes), or this assignment throws.
            tripleDES.Key = UTF8Encoding.UTF8.GetBytes(key);
            tripleDES.Mode = CipherMode.ECB;
            tripleDES.Padding = PaddingMode.PKCS7;
            ICryptoTransform cTransform = tripleDES.CreateEncryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(inputArray, 0, inputArray.Length);
            tripleDES.Clear();
            return Convert.ToBase64String(resultArray, 0, resultArray.Length);
        }

        public static string Decrypt(string input, string key)
        {
            // Input must be Base64 text from Encrypt. Other text makes FromBase64String throw, and
            // a different key generally makes TransformFinalBlock throw on bad padding.
            byte[] inputArray = Convert.FromBase64String(input);
            TripleDESCryptoServiceProvider tripleDES = new TripleDESCryptoServiceProvider();
            tripleDES.Key = UTF8Encoding.UTF8.GetBytes(key);
            tripleDES.Mode = CipherMode.ECB;
            tripleDES.Padding = PaddingMode.PKCS7;
            ICryptoTransform cTransform = tripleDES.CreateDecryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(inputArray, 0, inputArray.Length);
            tripleDES.Clear();
            return UTF8Encoding.UTF8.GetString(resultArray);
        }
    }
}
