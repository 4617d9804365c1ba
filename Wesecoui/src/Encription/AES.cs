using System;
using System.Security.Cryptography;
using System.Text;

namespace Wesecoui.Encription
{
    /// <summary>
    /// AES with a key of keySize bits and an IV both derived from the password, so the same text
    /// and password always give the same Base64 text.
    /// </summary>
    public class AES
    {
        private static readonly byte[] Salt = Encoding.ASCII.GetBytes("Wesecoui.Encription");

        public string Encrypt(string plainText, string password, int keySize)
        {
            using (Aes aes = Create(password, keySize))
            using (ICryptoTransform enc = aes.CreateEncryptor())
            {
                byte[] data = Encoding.UTF8.GetBytes(plainText);
                return Convert.ToBase64String(enc.TransformFinalBlock(data, 0, data.Length));
            }
        }

        /// <summary>
        /// Text that isn't Encrypt's output, or another password, throws.
        /// </summary>
        public string Decrypt(string cipherText, string password, int keySize)
        {
            using (Aes aes = Create(password, keySize))
            using (ICryptoTransform dec = aes.CreateDecryptor())
            {
                byte[] data = Convert.FromBase64String(cipherText);
                return new UTF8Encoding(false, true).GetString(dec.TransformFinalBlock(data, 0, data.Length));
            }
        }

        private static Aes Create(string password, int keySize)
        {
            using (Rfc2898DeriveBytes key = new Rfc2898DeriveBytes(password, Salt, 1000))
            {
                Aes aes = Aes.Create();
                aes.KeySize = keySize;
                aes.Key = key.GetBytes(keySize / 8);
                aes.IV = key.GetBytes(16);
                return aes;
            }
        }
    }
}
