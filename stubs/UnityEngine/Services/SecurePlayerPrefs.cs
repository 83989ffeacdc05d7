// Stand-in for the encrypted-prefs asset SecurePlayerPrefs: values kept in PlayerPrefs under a hashed key name, AES-encrypted as base64 text.
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class SecurePlayerPrefs
{
    private static readonly byte[] AesKey = SHA256.HashData(Encoding.UTF8.GetBytes("unity-standin secure prefs key"));
    private static readonly byte[] AesIV = MD5.HashData(Encoding.UTF8.GetBytes("unity-standin secure prefs iv"));

    public static bool HasKey(string key) => PlayerPrefs.HasKey(StoredKey(key));

    public static void SetInt(string key, int value) => Store(key, value.ToString(CultureInfo.InvariantCulture));
    public static void SetFloat(string key, float value) => Store(key, value.ToString("R", CultureInfo.InvariantCulture));
    public static void SetDouble(string key, double value) => Store(key, value.ToString("R", CultureInfo.InvariantCulture));
    public static void SetString(string key, string value) => Store(key, value ?? "");
    public static void SetBool(string key, bool value) => Store(key, value ? "1" : "0");

    // A missing (or unreadable) key reads as 0, 0.0, "" or false.
    public static int GetInt(string key) =>
        int.TryParse(Load(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : 0;
    public static float GetFloat(string key) =>
        float.TryParse(Load(key), NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : 0f;
    public static double GetDouble(string key) =>
        double.TryParse(Load(key), NumberStyles.Float, CultureInfo.InvariantCulture, out double v) ? v : 0.0;
    public static string GetString(string key) => Load(key) ?? "";
    public static bool GetBool(string key) => Load(key) == "1";

    // Name under which key is kept in PlayerPrefs: a prefixed SHA-256 of the key.
    private static string StoredKey(string key) =>
        "sp_" + Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(key ?? ""))).ToLowerInvariant();

    private static void Store(string key, string plain)
    {
        using Aes aes = Aes.Create();
        aes.Key = AesKey;
        byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(plain), AesIV);
        PlayerPrefs.SetString(StoredKey(key), Convert.ToBase64String(cipher));
    }

    // The decrypted text, or null when the key is missing or its value was tampered with.
    private static string Load(string key)
    {
        string stored = StoredKey(key);
        if (!PlayerPrefs.HasKey(stored)) return null;
        try
        {
            using Aes aes = Aes.Create();
            aes.Key = AesKey;
            return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(PlayerPrefs.GetString(stored)), AesIV));
        }
        catch (Exception e) when (e is FormatException || e is CryptographicException)
        {
            return null;
        }
    }
}
