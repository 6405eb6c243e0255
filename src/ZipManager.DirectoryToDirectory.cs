/*
 * Adds zip helpers to ZipManager: a wrapper that extracts an archive into a chosen folder and
 * reports completion, a method that compresses a whole directory tree into one .zip at the highest
 * compression level, and a generator of random file names.
 */
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Zip.Compression;
using System.IO;
using System.Security.Principal;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using SRDebugger.Services;
using SRF;
using SRF.Service;
using SRF.UI;
using SRF.UI.Layout;
using Newtonsoft.Json;
using System;
using System.IO;
using SRDebugger;
using UnityEngine.UI;
using System.Xml.Serialization;
using UnityEngine;
using System.Security.Cryptography;
using System.Net.NetworkInformation;
using UnityEngine;
using UnityEngine.UI;
using ExifLibrary;
using SRDebugger;
using ICSharpCode.SharpZipLib.Zip;
using System.Security.Cryptography.X509Certificates;

public partial class ZipManager : MonoBehaviour 
{

    /// <summary>
    /// Returns the fileCount that ExtractZipContent updated through its ref parameter; finished
    /// becomes true only if extraction returns without throwing.
    /// </summary>
    public static int ExtractZipContentSpecificOutputFolder(string targetZipPath, string password, string outFolder, ref string resultDetails, ref int fileCount, out bool finished)
    {
        ExtractZipContent(targetZipPath, password, outFolder, ref resultDetails, ref fileCount, false);
        finished = true;
        return fileCount;
    }

    public string CompressDirectoryToDirectory(string sourceDirectory, string zipFileName, string targetDirectory)
    {
        // For example, targetDirectory "out" and zipFileName "logs" give "out/logs.zip";
        // File.Create replaces any existing file at that path.
        string outPath = targetDirectory + "/" + zipFileName + ".zip";
        using (ZipOutputStream zipStream = new ZipOutputStream(File.Create(outPath)))
        {
            zipStream.SetLevel(9); // 0 - None,    //  1 - Best speed,
                                     // 3 - Good speed,      //  5 - Normal compression,
                                     // 7 - Good compression,       //  9 - Best compression
            WriteFolderTreeBackslash(zipStream, sourceDirectory, string.Empty, outPath);
            // Finish writes the archive's central directory so the output is a complete zip before
            // the stream is closed.
            zipStream.Finish();
            zipStream.Close();
        }
        return outPath;
    }

    /// <summary>
    /// Picks each character at random from 37 symbols (26 lowercase letters, underscore and 10
    /// digits); a length of 0 yields an empty string.
    /// </summary>
    public static string generateRandomFileName(int length)
    {
        var chars = "abcdefghijklmnopqrstuvwxyz_0123456789";
        var stringChars = new char[length];
        var random = new System.Random();

        for (int i = 0; i < stringChars.Length; i++)
        {
            stringChars[i] = chars[random.Next(chars.Length)];
        }

        return new String(stringChars);
    }
}
