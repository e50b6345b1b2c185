/*
 * Static wrappers over the PlayerPrefs string getter and setter, with the default passed through.
 */
using UnityEngine;

public class PlayerPrefsController
{
    public static string GetStringData(string key, string defaultValue)
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public static void SetStringData(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }
}
