// Replacement for the encrypted-PlayerPrefs script: values are kept in UnityEngine.PlayerPrefs,
// AES-encrypted with a key derived from pass and salt; key names are stored as an HMAC of the name.
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class ZPlayerPrefs
{
    static byte[] aesKey;
    static byte[] nameKey;

    public static void Initialize(string pass, string salt)
    {
        // Rfc2898DeriveBytes needs a salt of 8 bytes or more, so the salt is hashed first.
        using (var sha = SHA256.Create())
        using (var kdf = new Rfc2898DeriveBytes(pass, sha.ComputeHash(Encoding.UTF8.GetBytes(salt)), 10000))
        {
            aesKey = kdf.GetBytes(32);
            nameKey = kdf.GetBytes(32);
        }
    }

    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(StoredName(key));
    }

    // Like PlayerPrefs, a missing key reads as "".
    public static string GetString(string key)
    {
        string name = StoredName(key);
        if (!PlayerPrefs.HasKey(name))
            return "";
        byte[] data = Convert.FromBase64String(PlayerPrefs.GetString(name));
        using (var aes = Aes.Create())
        {
            aes.Key = aesKey;
            byte[] iv = new byte[16];
            Array.Copy(data, iv, 16);
            aes.IV = iv;
            using (var dec = aes.CreateDecryptor())
                return Encoding.UTF8.GetString(dec.TransformFinalBlock(data, 16, data.Length - 16));
        }
    }

    // Each value gets a fresh IV, stored in front of the cipher text.
    public static void SetString(string key, string value)
    {
        using (var aes = Aes.Create())
        {
            aes.Key = aesKey;
            aes.GenerateIV();
            byte[] plain = Encoding.UTF8.GetBytes(value);
            byte[] cipher;
            using (var enc = aes.CreateEncryptor())
                cipher = enc.TransformFinalBlock(plain, 0, plain.Length);
            byte[] data = new byte[16 + cipher.Length];
            aes.IV.CopyTo(data, 0);
            cipher.CopyTo(data, 16);
            PlayerPrefs.SetString(StoredName(key), Convert.ToBase64String(data));
        }
    }

    static string StoredName(string key)
    {
        using (var hmac = new HMACSHA256(nameKey))
            return BitConverter.ToString(hmac.ComputeHash(Encoding.UTF8.GetBytes(key))).Replace("-", "");
    }
}
