/*
 * Caches images as PNG files: SaveTextureToFile encodes and writes them, LoadTextureFromFile reads
 * the bytes into a texture that LoadImage resizes, and isHaveImg checks the path.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// Caches downloaded images as PNG files under persistentDataPath.
/// </summary>
public class FileController
{
    public static bool isHaveImg(string path)
    {
        return File.Exists(path);
    }

    public static Texture2D LoadTextureFromFile(string path)
    {
        Texture2D texture = new Texture2D(2, 2);
        texture.LoadImage(File.ReadAllBytes(path));
        return texture;
    }

    public static void SaveTextureToFile(Texture2D texture, string path)
    {
        File.WriteAllBytes(path, texture.EncodeToPNG());
    }
}
