/*
 * Keeps one instance across scene loads whose something string is passed as the password to the
 * SecurePlayerPrefs calls in these files.
 */
using UnityEngine;
using ScratchCardAsset;

public class Something : MonoBehaviour
{
    public static Something instance;

    public string something;

    void Awake ()
    {
        // Each Awake overwrites instance, so a later copy replaces the reference.
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Writes two values, reads them back with the same password and logs them; the second value is
    /// also parsed as an int.
    /// </summary>
    void Test ()
    {
        SecurePlayerPrefs.SetString("HelloKey", "Hello World", something);
        PlayerPrefs.Save();


        string hello = SecurePlayerPrefs.GetString("HelloKey", something);
        Debug.Log(hello);
        SecurePlayerPrefs.SetString("testfood", "450", something);
        PlayerPrefs.Save();
        string ten = SecurePlayerPrefs.GetString("testfood", something);
        Debug.Log(ten);
        Debug.Log(int.Parse(ten));
    }
}
