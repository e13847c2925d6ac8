using System.Security.Cryptography;
using System.Text;

namespace WELNEVEL.Commons.CryptoUtils;

/// <summary>
/// AES (CBC, PKCS7) of texts stored in the settings, as Base64. One application key: what Encrypt writes, Decrypt reads.
/// </summary>
public static class AesUtils
{
    private const string Passphrase = "WELNEVEL.Commons.CryptoUtils.AesUtils";

    private static readonly byte[] Key = SHA256.HashData(Encoding.UTF8.GetBytes(Passphrase));

    private static readonly byte[] IV = MD5.HashData(Encoding.UTF8.GetBytes(Passphrase));

    public static string Encrypt(string plainText)
    {
        if (plainText == null) return null;
        using Aes aes = Aes.Create();
        aes.Key = Key;
        return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(plainText), IV));
    }

    public static string Decrypt(string cipherText)
    {
        if (string.IsNullOrEmpty(cipherText)) return cipherText;
        using Aes aes = Aes.Create();
        aes.Key = Key;
        return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(cipherText), IV));
    }
}
