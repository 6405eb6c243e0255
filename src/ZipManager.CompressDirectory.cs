/*
 * Zips a folder at maximum compression into an archive written inside that same folder, then
 * returns the archive's path.
 */
using System.IO;
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;

public partial class ZipManager : MonoBehaviour
{
    public string CompressDirectory(string folderPath, string zipName)
    {
        // For example, "Assets/Logs" and "run1" give "Assets/Logs/run1.zip".
        string zipPath = folderPath + "/" + zipName + ".zip";
        using (ZipOutputStream zipStream = new ZipOutputStream(File.Create(zipPath)))
        {
            zipStream.SetLevel(9);
            // The archive's own path goes along because the archive sits inside the folder being
            // walked.
            WriteFolderTreeBackslash(zipStream, folderPath, string.Empty, zipPath);
            zipStream.Finish();
            zipStream.Close();
        }
        return zipPath;
    }
}
