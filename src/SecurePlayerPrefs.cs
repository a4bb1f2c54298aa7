/*
 * Wraps PlayerPrefs so that each key is stored under the uppercase hex MD5 of its name and each
 * value as DESEncryption output made with a caller-supplied password. Writes are saved at once.
 * Reads decrypt with TryDecrypt, and missing keys return "0" or a default supplied by the caller.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;

public class SecurePlayerPrefs
{
    public static void SetString(string key, string value, string password)
    {
        DESEncryption des = new DESEncryption();

        string prefKey = GenerateMD5(key);
        string encryptedValue = des.Encrypt(value, password);
        PlayerPrefs.SetString(prefKey, encryptedValue);
        // Saving here means every SetString call flushes all PlayerPrefs to storage.
        PlayerPrefs.Save();
    }

    public static string GetString(string key, string password)
    {
        string prefKey = GenerateMD5(key);
        if (PlayerPrefs.HasKey(prefKey))
        {
            DESEncryption des = new DESEncryption();
            string encryptedValue = PlayerPrefs.GetString(prefKey);
            string value;
            des.TryDecrypt(encryptedValue, password, out value);

            return value;
        }

        // A missing key reads as "0", which callers that parse the result treat as zero or locked.
        return "0";
    }

    public static string GetString(string key, string defaultValue, string password)
    {
        // HasKey hashes the key in the same way, so the default is returned only when no stored
        // entry exists.
        if (HasKey(key))
        {
            return GetString(key, password);
        }

        return defaultValue;
    }

    public static bool HasKey(string key)
    {
        string prefKey = GenerateMD5(key);
        return PlayerPrefs.HasKey(prefKey);
    }

    static string GenerateMD5(string text)
    {
        MD5 md5 = System.Security.Cryptography.MD5.Create();
        byte[] inputBytes = System.Text.Encoding.UTF8.GetBytes(text);
        byte[] hash = md5.ComputeHash(inputBytes);

        // convert byte array to hex string
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < hash.Length; i++)
        {
            // X2 turns each byte into two uppercase hex characters, so the 16-byte hash becomes a
            // 32-character key.
            sb.Append(hash[i].ToString("X2"));
        }

        return sb.ToString();
    }
}
