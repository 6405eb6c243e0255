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

	private void WriteFolderTreeBackslash(ZipOutputStream s, string sourceDirectory, string entryName, string excludeName)
	{
		string[] files = Directory.GetFiles(sourceDirectory);
		foreach (string text in files)
		{
			// Exclusion compares the forward-slash form, so excludeName must use forward slashes
			// to match.
			string text2 = text.Replace("\\", "/");
			if (text2 != excludeName)
			{
				ZipEntry entry = new ZipEntry(Path.Combine(entryName, Path.GetFileName(text2)));
				s.PutNextEntry(entry);
				using (FileStream input = File.OpenRead(text2))
				{
					byte[] buffer = new byte[4096];
					StreamUtils.Copy(input, s, buffer);
				}
				s.CloseEntry();
			}
		}
		string[] directories = Directory.GetDirectories(sourceDirectory);
		foreach (string text3 in directories)
		{
			// Trailing slash makes this a directory entry; children are named under it.
			string text4 = Path.Combine(entryName, Path.GetFileName(text3) + "/");
			ZipEntry entry2 = new ZipEntry(text4);
			s.PutNextEntry(entry2);
			WriteFolderTreeBackslash(s, text3, text4, excludeName);
		}
	}
}
