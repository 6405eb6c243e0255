using System;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;

// Finds the local Dropbox folder from the info.json that the Dropbox client writes
// (%LOCALAPPDATA%/Dropbox or %APPDATA%/Dropbox on Windows).
public static class DropboxManager
{
    /// <summary>
    /// Returns the personal Dropbox folder, or "" when Dropbox's info.json is not found.
    /// </summary>
    public static string GetDropboxFolderPath()
    {
        foreach (Environment.SpecialFolder folder in new[] { Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolder.ApplicationData })
        {
            string infoPath = Path.Combine(Environment.GetFolderPath(folder), "Dropbox", "info.json");
            if (!File.Exists(infoPath))
                continue;
            try
            {
                string path = (string)JObject.Parse(File.ReadAllText(infoPath)).SelectToken("personal.path");
                if (!string.IsNullOrEmpty(path))
                    return path;
            }
            catch (Exception e)
            {
                Debug.Log("Dropbox info.json could not be read: " + e.Message);
            }
        }
        Debug.Log("Dropbox folder not found");
        return "";
    }
}
