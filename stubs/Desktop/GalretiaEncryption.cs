// Stand-in for the maker's Galretia.Encryption library (not available): encrypts and decrypts a
// stored text (the SMTP password of the e-mail settings) with AES, the key derived from the
// user's name, so the text in the settings file is not readable. Only the members the callers use.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Galretia.Encryption
{
    public static class TextEncryption
    {
        private static readonly byte[] salt = Encoding.UTF8.GetBytes("Galretia.TextEncryption");

        private static Aes CreateAes()
        {
            var aes = Aes.Create();
            using (var key = new Rfc2898DeriveBytes(Environment.UserName, salt, 1000))
                aes.Key = key.GetBytes(32);
            return aes;
        }

        /// <summary>Base64 of IV and cipher text; an empty text stays empty.</summary>
        public static string EncryptText(string text)
        {
            if (String.IsNullOrEmpty(text))
                return "";
            using (var aes = CreateAes())
            using (var output = new MemoryStream())
            {
                output.Write(aes.IV, 0, aes.IV.Length);
                using (var crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    byte[] plain = Encoding.UTF8.GetBytes(text);
                    crypto.Write(plain, 0, plain.Length);
                }
                return Convert.ToBase64String(output.ToArray());
            }
        }

        public static string DecryptText(string text)
        {
            if (String.IsNullOrEmpty(text))
                return "";
            byte[] data = Convert.FromBase64String(text);
            using (var aes = CreateAes())
            {
                byte[] iv = new byte[aes.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);
                aes.IV = iv;
                using (var decryptor = aes.CreateDecryptor())
                {
                    byte[] plain = decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
                    return Encoding.UTF8.GetString(plain);
                }
            }
        }
    }
}
