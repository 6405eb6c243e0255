using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using System.Reflection;

public class FileHelper : MonoBehaviour
{
    /// <param name="filterString">  Set to NULLL if we want no filter </param>
    public static void getListOfFiles(string folderName, out string[] validEntries, string filterString = null)
    {
        // The out parameter must be assigned on every path, and it stays null when any exception
        // is caught, so callers have to check for null before using it.
        validEntries = null;

        try
        {
            if (filterString != null)
            {
                // The filter is passed to Directory.GetFiles as a wildcard search pattern such as
                // "*.txt". This differs from the plain suffix match in
                // getListOfFilesCaseInsensitive.
                validEntries = Directory.GetFiles(@folderName, filterString);
            }
            else
            {
                validEntries = Directory.GetFiles(@folderName);
            }
        }
        catch (System.IO.DirectoryNotFoundException e)
        {
            Debug.Log("getListOfFiles. Directory not found: " + e.Message);
        }
        catch (System.UnauthorizedAccessException e)
        {
            Debug.Log("getListOfFiles. Unauthorized Access: " + e.Message);
        }
        catch (Exception e)
        {
            Debug.Log("getListOfFiles. Exception : " + e.Message);
        }
    }

    public static bool isWebURL(string input)
    {
        return input.StartsWith("http:", StringComparison.InvariantCultureIgnoreCase)
            || input.StartsWith("https:", StringComparison.InvariantCultureIgnoreCase);
    }

    public static string getFilenameWithoutFileProtocol(string input)
    {
        if (!input.StartsWith("file://", StringComparison.InvariantCultureIgnoreCase))
        {
            return input;
        }

        return input.Substring(7);
    }

    public static bool deleteFolder(string path)
    {
        try
        {
            bool recursive = true;
            // A recursive delete also removes the folder's contents. Any failure, including a
            // folder that does not exist, ends in the catch and returns false.
            Directory.Delete(path, recursive);
            return true;
        }
        catch (Exception ex)
        {
            Debug.Log("deleteFolder failed: " + ex.Message);
            return false;
        }
    }

    public static bool deleteFile(string file)
    {
        try
        {
            // A missing file and a failed delete both return false, so the result alone cannot
            // tell them apart.
            if (File.Exists(file))
            {
                File.Delete(file);
                return true;
            }
            else
            {
                Debug.Log("Tried deleteFile " + file + " but does not exist");
                return false;
            }
        }
        catch (Exception ex)
        {
            Debug.Log("deleteFile failed: " + ex.Message);
            return false;
        }
    }

    public static DateTime getFileDate(string file)
    {
        // When the file is missing or the read fails, the default DateTime, equal to
        // DateTime.MinValue, is returned, and callers can compare against that.
        DateTime result = new DateTime();
        try
        {
            if (File.Exists(file))
            {
                result = File.GetLastWriteTime(file);
                return result;
            }
            else
            {
                Debug.Log("File not found.");
            }
        }
        catch (Exception ex)
        {
            Debug.Log("Error: " + ex.Message);
        }
        return result;
    }

    public static bool createFolderIfItDoesNotExist(string modelFolder)
    {
        // An existing folder counts as success and is left untouched.
        if (!Directory.Exists(modelFolder))
        {
            // Because this flag is fixed at false, failures here return false without logging
            // anything.
            bool informAboutErrors = false;
            try
            {
                DirectoryInfo directoryInfo = Directory.CreateDirectory(modelFolder);
                if (directoryInfo == null)
                {
                    if (informAboutErrors)
                    {
                        Debug.Log("directoryInfo == null");
                    }
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                if (informAboutErrors)
                {
                    Debug.Log("CreateDirectory failed: " + e + " for " + modelFolder);
                }
                return false;
            }
        }
        else
        {
            return true;
        }
    }

    public static bool isResourceFile(string input)
    {
        if (input.StartsWith("Assets/Resources/", StringComparison.InvariantCultureIgnoreCase))
        {
            return true;
        }
        return false;
    }

    public static string modifyStringForResourceLoading(string input)
    {
        // The input must start with "Assets/Resources/" (see isResourceFile) and contain a '.'.
        // For example, "Assets/Resources/Models/car.fbx" (length 31) has the extension ".fbx"
        // (length 4), so 31 - 17 - 4 = 10 characters remain after the 17-character prefix, giving
        // "Models/car": a Resources-relative path without its extension.
        var lastIndex = input.LastIndexOf('.');
        if (lastIndex == -1)
        {
            Debug.Log(System.Reflection.MethodBase.GetCurrentMethod().Name + " Did not find '.' in input: " + input);
        }

        string extension = input.Substring(lastIndex);
        return input.Substring("Assets/Resources/".Length, input.Length - "Assets/Resources/".Length - extension.Length);
    }

    public static string getFilenameFromFilenameWithPath(string input)
    {
        // Only '/' is used as the split character, so "a/b/c.txt" gives "c.txt", while a path that
        // uses '\\' between folders comes back whole.
        return input.TrimEnd(Path.DirectorySeparatorChar).Split('/').Last();
    }

    public static void getListOfFilesCaseInsensitive(string folderName, out List<string> validEntries, string myFilter = null)
    {
        validEntries = new List<string>();
        string[] folderContent = null;
        try
        {
            // Every file is listed first and then filtered in code. On failure the method returns
            // the empty list created above rather than null.
            folderContent = Directory.GetFiles(@folderName);
        }
        catch (System.IO.DirectoryNotFoundException e)
        {
            Debug.Log("getListOfFilesCaseInsensitive. Directory not found: " + e.Message);
            return;
        }
        catch (System.UnauthorizedAccessException e)
        {
            Debug.Log("getListOfFilesCaseInsensitive. Unauthorized Access: " + e.Message);
            return;
        }
        catch (Exception e)
        {
            Debug.Log("getListOfFilesCaseInsensitive. Exception : " + e.Message);
            return;
        }

        if (folderContent != null)
        {
            for (int i = 0; i < folderContent.Length; i++)
            {
                if (!String.IsNullOrEmpty(myFilter))
                {
                    // The filter is a plain suffix compared without regard to case, so ".OBJ"
                    // keeps "car.obj". A null or empty filter keeps every file.
                    if (folderContent[i].EndsWith(myFilter, StringComparison.OrdinalIgnoreCase))
                    {
                        validEntries.Add(folderContent[i]);
                    }
                }
                else
                {
                    validEntries.Add(folderContent[i]);
                }
            }
        }
    }

    public static bool isFileStream(string input)
    {
        // This is the same prefix that getFilenameWithoutFileProtocol removes.
        return input.StartsWith("file://", StringComparison.InvariantCultureIgnoreCase);
    }

    public static void getListOfFolders(string folderName, out string[] validEntries)
    {
        validEntries = null;

        try
        {
            // Only the direct subfolders are returned. As in getListOfFiles, validEntries stays
            // null when any exception is caught.
            validEntries = Directory.GetDirectories(@folderName);
        }
        catch (System.IO.DirectoryNotFoundException e)
        {
            Debug.Log("getListOfFolders. Directory not found: " + e.Message);
        }
        catch (System.UnauthorizedAccessException e)
        {
            Debug.Log("getListOfFolders. Unauthorized Access: " + e.Message);
        }
        catch (Exception e)
        {
            Debug.Log("getListOfFolders. Exception : " + e.Message);
        }
    }

    public static bool isStreamingAsset(string input)
    {
        return input.StartsWith("jar:", StringComparison.InvariantCultureIgnoreCase);
    }
}
