/*
 * Persists an integer Price in PlayerPrefs, defaulting to 0 when unset.
 */
using UnityEngine;

public class Values : MonoBehaviour
{
    public static int Price
    {
        get { return PlayerPrefs.GetInt("Price", 0); }
        set { PlayerPrefs.SetInt("Price", value); }
    } 
    
}
