using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Requests to the game's server. Each coroutine hands the response body to its callback, or an
/// empty string when the request failed.
/// </summary>
public class HTTPControllerScript
{
    /// <summary>The server's address, a setting: GAME_SERVER_URL, or what the host points it at.</summary>
    public static string baseUrl = Environment.GetEnvironmentVariable("GAME_SERVER_URL");

    private static IEnumerator Get(string path, Action<string> callback)
    {
        WWW www = new WWW(baseUrl + path);
        yield return www;
        if (callback != null)
        {
            callback(string.IsNullOrEmpty(www.error) ? www.text : string.Empty);
        }
    }

    private static string Device()
    {
        return "device=" + Uri.EscapeDataString(SystemInfo.deviceUniqueIdentifier);
    }

    // Names travel encrypted behind a 7 character prefix, the form ItemLeaderboard.SetData reads back.
    private static string WireName(string name)
    {
        return Uri.EscapeDataString(StringCipher.Encrypt(StringCipher.GenerateOTP() + "_" + name));
    }

    public static IEnumerator GetAdsConfig(Action<string> callback)
    {
        return Get("/ads_config", callback);
    }

    public static IEnumerator GetMoreGame(Action<string> callback)
    {
        return Get("/more_games", callback);
    }

    public static IEnumerator SubmitScore(int score, string name, Action<string> callback)
    {
        return Get("/submit_score?" + Device() + "&name=" + WireName(name) + "&score=" + score + "&hash=" + StringCipher.GetMd5Hash(score), callback);
    }

    public static IEnumerator ChangeName(string name, Action<string> callback)
    {
        return Get("/change_name?" + Device() + "&name=" + WireName(name), callback);
    }

    public static IEnumerator LogViewBanner(int type, string id)
    {
        return Get("/log_view?" + Device() + "&type=" + type + "&id=" + Uri.EscapeDataString(id), null);
    }
}
