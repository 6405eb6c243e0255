/*
 * Derives related file paths from an image or project path as plain strings: swapping or tagging
 * the extension, splitting off the folder or the filename, and pointing into a "thumb/" or
 * "thumbMedium/" subfolder beside the original. The methods keep no state and need no call order.
 * When an input lacks the dot or slash they look for, several of them log through Debug.Log and
 * return an empty string rather than throwing.
 */
using UnityEngine;
using System.IO;
using System;
using System.Linq;
using System.Reflection;

public class AlbumCommon : MonoBehaviour
{
    public static string createStringWithDifferentExtension(string path, string newExtension)
    {
        int position = path.LastIndexOf(@".");
        // A dot at index 0 also counts as not found, so ".png" returns empty instead of
        // ".caldeVel".
        if (position < 1)
        {
            UnityEngine.Debug.Log(MethodBase.GetCurrentMethod().Name + " error trying to find last . in input: " + path);
            return ("");
        }
        else
        {
            // The dot is kept, so "a/b.png" with "caldeVel" gives "a/b.caldeVel".
            return (path.Substring(0, position + 1) + newExtension);
        }
    }
    public static string extractPath(string path)
    {
        path = path.Replace('\\', '/');
        int position = path.LastIndexOf("/");
        // A slash at index 0 also counts as not found, so "/file" gives empty, while "a/b/c.png"
        // gives "a/b".
        if (position < 1)
        {
            UnityEngine.Debug.Log(MethodBase.GetCurrentMethod().Name + " error trying to find last / in input: " + path);
            return ("");
        }
        else
        {
            return (path.Substring(0, position));
        }
    }

    public static string createStringToThumbnail(string path, bool logError = true)
    {
        path = path.Replace('\\', '/');
        int position = path.LastIndexOf("/");
        if (position == -1)
        {
            if (logError)
            {
                UnityEngine.Debug.Log(MethodBase.GetCurrentMethod().Name + " error. Last / not found");
            }
            return string.Empty;
        }

        // "a/img.PNG" becomes "a/thumb/img.PNG"; the extension checks below ignore case.
        string output = path.Insert(position + 1, @"thumb/");

        if (
            output.EndsWith(".jpg", true, System.Globalization.CultureInfo.InvariantCulture) ||
            output.EndsWith(".png", true, System.Globalization.CultureInfo.InvariantCulture) ||
            output.EndsWith(".mpo", true, System.Globalization.CultureInfo.InvariantCulture) ||
            output.EndsWith(".jps", true, System.Globalization.CultureInfo.InvariantCulture)
            )
        {
            string fileName = System.IO.Path.GetFileNameWithoutExtension(output);
            if (!FileHelper.isWebURL(output))
            {
                // For "a/thumb/img.PNG" this gives "a/thumb/img.jpg", but GetDirectoryName may
                // return backslashes, which are turned back to forward slashes at the end. Web
                // URLs are split at the last slash by hand instead.
                output = System.IO.Path.GetDirectoryName(output) + "/" + fileName + ".jpg";
            }
            else
            {
                int lastIndex = output.LastIndexOf("/");
                output = output.Substring(0, lastIndex) + "/" + fileName + ".jpg";
            }
        }

        output = output.Replace('\\', '/');
        return (output);

    }
    public static String createURLforMapProvided(string path)
    {
        //Adds _map before .jpg or .gif in URL string
        string extension = Path.GetExtension(path);
        int position = path.LastIndexOf(".");
        // A leading dot such as ".jpg" gives empty, while "a/b.gif" gives "a/b_map.gif", because
        // GetExtension keeps the dot.
        if (position <= 0)
        {
            return ("");
        }
        else
        {
            return (path.Substring(0, position) + "_map" + extension);
        }
    }
    public static string createStringToThumbnailMedium(String path)
    {
        // Unlike createStringToThumbnail, backslashes are not normalised here, and .jpg input
        // keeps its name.
        int position = path.LastIndexOf("/");
        if (position == -1)
        {
            UnityEngine.Debug.Log(MethodBase.GetCurrentMethod().Name + " error. Last / not found");
            return string.Empty;
        }

        string output = path.Insert(position + 1, @"thumbMedium/");

        if (
            output.EndsWith(".png", true, System.Globalization.CultureInfo.InvariantCulture) ||
            output.EndsWith(".mpo", true, System.Globalization.CultureInfo.InvariantCulture) ||
            output.EndsWith(".jps", true, System.Globalization.CultureInfo.InvariantCulture)
            )
        {
            // Swaps the last three characters, so "a/thumbMedium/b.PNG" becomes
            // "a/thumbMedium/b.jpg".
            output = output.Substring(0, output.Length - 3) + "jpg";
        }

        return (output);
    }
    public static string createStringToCaldeVelFile(string path)
    {
        //Replaces last extension with caldeVel (Which refers to the project file extension)
        return createStringWithDifferentExtension(path, @"caldeVel");
    }
    public static string getFilenameFromFilenameWithPath(string path)
    {
        //Since UnityEngine.Application.persistentDataPath return only path, we must get the indivudal name of it as last.
        string[] sections = path.TrimEnd(Path.DirectorySeparatorChar).Split('/', StringSplitOptions.None);
        string lastSection = sections.Last();
        return (lastSection);
    }

}
