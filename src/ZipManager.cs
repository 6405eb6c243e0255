using System;
using System.IO;
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;

public partial class ZipManager : MonoBehaviour
{
#if SCRAMBLED_UNUSED
	/// <summary>
	/// Runs the extraction with false as the last argument, then returns processedEntries as the
	/// extraction left it; leftImageDisplayed is set to true on every call.
	/// </summary>
	public static int ExtractArchiveChecked(string zipPath, string password, string outFolder, ref string feedbackStr, ref int processedEntries, out bool leftImageDisplayed)
	{
		ExtractZipArchive(zipPath, password, outFolder, ref feedbackStr, ref processedEntries, false);
		leftImageDisplayed = true;
		return processedEntries;
	}
#endif

	private void WriteFolderTreeBackslash(ZipOutputStream zipStream, string sourceDirectory, string entryName, string excludeName)
	{
		string[] files = Directory.GetFiles(sourceDirectory);
		foreach (string filePath in files)
		{
			// Exclusion compares the forward-slash form, so excludeName must use forward slashes
			// to match.
			string forwardSlashPath = filePath.Replace("\\", "/");
			if (forwardSlashPath != excludeName)
			{
				ZipEntry entry = new ZipEntry(Path.Combine(entryName, Path.GetFileName(forwardSlashPath)));
				zipStream.PutNextEntry(entry);
				using (FileStream input = File.OpenRead(forwardSlashPath))
				{
					byte[] buffer = new byte[4096];
					StreamUtils.Copy(input, zipStream, buffer);
				}
				zipStream.CloseEntry();
			}
		}
		string[] directories = Directory.GetDirectories(sourceDirectory);
		foreach (string directory in directories)
		{
			// Trailing slash makes this a directory entry; children are named under it.
			string directoryEntryName = Path.Combine(entryName, Path.GetFileName(directory) + "/");
			ZipEntry directoryEntry = new ZipEntry(directoryEntryName);
			zipStream.PutNextEntry(directoryEntry);
			WriteFolderTreeBackslash(zipStream, directory, directoryEntryName, excludeName);
		}
	}
}
