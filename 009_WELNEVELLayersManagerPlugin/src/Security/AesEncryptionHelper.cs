using System.IO;
using System.Security.Cryptography;

namespace WELNEVEL.LayersManagerPlugin.Security
{
    /// <summary>
    /// Helper class for AES encryption ande decryption
    /// </summary>
    public static class AesEncryptionHelper
    {
        /// <summary>
        /// Encrypts the string in AES
        /// </summary>
        /// <param name="plainText">the plaintext string to encrypt</param>
        /// <param name="key">the encryption key</param>
        /// <param name="iv">the encryption IV</param>
        public static string EncryptString(string plainText, byte[] key, byte[] iv)
        {
            using Aes aesAlg = Aes.Create();

            // The key and IV must be sizes that Aes accepts, otherwise these setters throw. The
            // same pair must be passed to DecryptString.
            aesAlg.Key = key;
            aesAlg.IV = iv;

            using ICryptoTransform encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);

            using MemoryStream msEncrypt = new MemoryStream();

            using CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write);

            // The writer has to be disposed before the buffer is read, so the final padded block
            // is flushed into msEncrypt; otherwise the output is truncated.
            using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
            {
                swEncrypt.Write(plainText);
            }

            // Output is Base64. For example, a 5-character input gives one 16-byte block with
            // PKCS7 padding, which is 24 Base64 characters.
            return Convert.ToBase64String(msEncrypt.ToArray());
        }

        /// <summary>
        /// Decrypts the string in AES
        /// </summary>
        /// <param name="cipherText">the encrypted string to decrypt</param>
        /// <param name="key">the encryption key</param>
        /// <param name="iv">the encryption IV</param>
        public static string DecryptString(string cipherText, byte[] key, byte[] iv)
        {
            using Aes aesAlg = Aes.Create();

            aesAlg.Key = key;
            aesAlg.IV = iv;

            using ICryptoTransform decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

            using MemoryStream msDecrypt = new MemoryStream(Convert.FromBase64String(cipherText));

            using CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read);

            using StreamReader srDecrypt = new StreamReader(csDecrypt);

            string result = srDecrypt.ReadToEnd();

            return result;
        }
    }
}
