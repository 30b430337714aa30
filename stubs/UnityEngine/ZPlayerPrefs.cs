// Stand-in for the "ZPlayerPrefs" asset: PlayerPrefs with keys and values encrypted (AES, key and IV derived
// from the password and salt given to Initialize with Rfc2898DeriveBytes).
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class ZPlayerPrefs
{
    private static byte[] key = Derive("", "");

    public static void Initialize(string newPassword, string newSalt)
    {
        key = Derive(newPassword, newSalt);
    }

    private static byte[] Derive(string password, string salt)
    {
        return Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(password), Encoding.UTF8.GetBytes(salt), 1000, HashAlgorithmName.SHA256, 48);
    }

    private static string Encrypt(string plain)
    {
        using var aes = Aes.Create();
        aes.Key = key.AsSpan(0, 32).ToArray();
        return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(plain), key.AsSpan(32, 16)));
    }

    /// <summary>Null when the value was not written with this password and salt.</summary>
    private static string Decrypt(string cipher)
    {
        try
        {
            using var aes = Aes.Create();
            aes.Key = key.AsSpan(0, 32).ToArray();
            return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(cipher), key.AsSpan(32, 16)));
        }
        catch (Exception e) when (e is CryptographicException || e is FormatException)
        {
            return null;
        }
    }

    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(Encrypt(key));
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(Encrypt(key), Encrypt(value));
    }

    /// <summary>The default when the key is missing or its value was not written with this password and salt.</summary>
    public static string GetString(string key, string defaultValue = "")
    {
        var k = Encrypt(key);
        return PlayerPrefs.HasKey(k) ? Decrypt(PlayerPrefs.GetString(k)) ?? defaultValue : defaultValue;
    }
}
