/*
 * Static properties that read and write player progress directly through PlayerPrefs, with
 * defaults for a fresh install: money 0, tank level 0, speed and damage level 1, best score 0.
 */
using UnityEngine;

public class Items
{
    /// <summary>
    /// Kept as a string so a long balance fits, since PlayerPrefs stores only int, float and string
    /// values.
    /// </summary>
    public static string money
    {
        get
        {
            return PlayerPrefs.GetString("money", "0");
        }
        set
        {
            PlayerPrefs.SetString("money", value);
        }
    }

    public static int tankLevel
    {
        get
        {
            return PlayerPrefs.GetInt("tankLevel", 0);
        }
        set
        {
            PlayerPrefs.SetInt("tankLevel", value);
        }
    }

    public static int speedLevel
    {
        get
        {
            return PlayerPrefs.GetInt("speedLevel", 1);
        }
        set
        {
            PlayerPrefs.SetInt("speedLevel", value);
        }
    }
    public static int damageLevel
    {
        get
        {
            return PlayerPrefs.GetInt("damageLevel", 1);
        }
        set
        {
            PlayerPrefs.SetInt("damageLevel", value);
        }
    }

    public static int bestScore
    {
        get
        {
            return PlayerPrefs.GetInt("bestScore", 0);
            
        }
        set
        {
            PlayerPrefs.SetInt("bestScore", value);
        }
    }
}
