using System;
using System.Security.Cryptography;
using System.Text;

namespace TordeLix
{
    /// <summary>
    /// Seals text stored on the device (the session token, the local cloud save) with AES-256-CBC:
    /// Base64 of a random IV followed by the cipher text. The key is the SHA-256 of a key string;
    /// by default the game's GameID, which is also the key the cloud save is opened with. Empty
    /// input gives empty output both ways.
    /// </summary>
    public static class AES
    {
        private static string DefaultKey
        {
            get { return Singleton<VelroraKit>.Instance.GameID.ToString(); }
        }

        public static string Encrypt(string plainText)
        {
            if (string.IsNullOrEmpty(plainText))
            {
                return string.Empty;
            }
            using (Aes aes = Create(DefaultKey))
            {
                aes.GenerateIV();
                byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(plainText), aes.IV);
                byte[] sealedData = new byte[aes.IV.Length + cipher.Length];
                aes.IV.CopyTo(sealedData, 0);
                cipher.CopyTo(sealedData, aes.IV.Length);
                return Convert.ToBase64String(sealedData);
            }
        }

        public static string Decrypt(string cipherText)
        {
            return Decrypt(cipherText, DefaultKey);
        }

        /// <summary>
        /// Text sealed with another key throws CryptographicException.
        /// </summary>
        public static string Decrypt(string cipherText, string key)
        {
            if (string.IsNullOrEmpty(cipherText))
            {
                return string.Empty;
            }
            byte[] sealedData = Convert.FromBase64String(cipherText);
            using (Aes aes = Create(key))
            {
                byte[] iv = new byte[16];
                Array.Copy(sealedData, iv, iv.Length);
                byte[] cipher = new byte[sealedData.Length - iv.Length];
                Array.Copy(sealedData, iv.Length, cipher, 0, cipher.Length);
                return Encoding.UTF8.GetString(aes.DecryptCbc(cipher, iv));
            }
        }

        private static Aes Create(string key)
        {
            Aes aes = Aes.Create();
            aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
            return aes;
        }
    }
}
