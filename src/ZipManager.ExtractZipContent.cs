public partial class ZipManager : UnityEngine.MonoBehaviour {
    /// <summary>
    /// Returns 1 on success, -42 on the first Deflate64 file entry, -40 when an entry's path
    /// resolves outside outputFolder or a single entry fails to extract, and -41 when anything else
    /// throws, such as opening the archive or creating a directory. log and extractedFileCount are
    /// appended to and incremented, never reset, so the caller must initialize them. Files written
    /// before a failure stay on disk.
    /// </summary>
    public static int ExtractZipContent(string zipFilePath, string password, string outputFolder, ref string log, ref int extractedFileCount, bool verbose = false) {
        if (verbose) {
            UnityEngine.Debug.Log("ExtractZipContent: " + zipFilePath + " outputFolder: " + outputFolder);
        }

        // Log the start of the extraction
        log = log + "\nExtractZipContent: " + zipFilePath + " outputFolder: " + outputFolder + " CodePage: " + ICSharpCode.SharpZipLib.Zip.ZipStrings.CodePage;
        // Default value for result, negative values are errors.
        int result = 1;
        // Start of try-catch
        try {
            // Create initial ZIpFile object based on file path parameter
            using (ICSharpCode.SharpZipLib.Zip.ZipFile zipFile = new ICSharpCode.SharpZipLib.Zip.ZipFile(zipFilePath)) {
                // A null or empty password leaves the archive without one, so only unencrypted
                // entries can be read.
                if (!string.IsNullOrEmpty(password)) {
                    zipFile.Password = password;
                }

                // Foreach entry in zip archive
                foreach (ICSharpCode.SharpZipLib.Zip.ZipEntry zipEntry in zipFile) {
                    // Directory entries are skipped. Folders are created only as parents of file
                    // entries, so an empty directory in the archive is not reproduced.
                    if (zipEntry.IsFile) {
                        // Deflate64 compression is not supported
                        if (zipEntry.CompressionMethod == ICSharpCode.SharpZipLib.Zip.CompressionMethod.Deflate64) {
                            log = log + "\nError extracting zip file with Deflate64! -42.";
                            // Returns straight away rather than setting result. The using block
                            // still disposes the archive, and extractedFileCount keeps the files
                            // written so far.
                            return -42;
                        }

                        // Set entry path combining out path and entry file name.
                        string entryFileName = zipEntry.Name;
                        string fullOutputPath = System.IO.Path.Combine(outputFolder, entryFileName);
                        // Rejects entry names that climb out of the target. For example,
                        // outputFolder "out" with entry "../x.txt" resolves to a path beside
                        // "out", so extraction stops with -40.
                        if (!IsInsideFolder(outputFolder, fullOutputPath)) {
                            if (verbose) {
                                UnityEngine.Debug.Log("Error extracting zip file -40: entry path outside output folder: " + entryFileName);
                            }

                            log = log + "\nError extracting zip file: -40, entry path outside output folder: " + entryFileName;
                            result = -40;
                            break;
                        }

                        // Get directory name from file path
                        string directoryName = System.IO.Path.GetDirectoryName(fullOutputPath);
                        if (verbose) {
                            UnityEngine.Debug.Log("ExtractZipContent. entryFileName: " + entryFileName + " zipEntry.IsUnicodeText: " + zipEntry.IsUnicodeText.ToString());
                        }

                        log = log + "\nExtractZipContent.entryFileName: " + entryFileName + " CompressionMethod: " + zipEntry.CompressionMethod.ToString();
                        // Check if directory exists. Create if it doesn't
                        if (!System.IO.Directory.Exists(directoryName)) {
                            System.IO.Directory.CreateDirectory(directoryName);
                        }

                        // This inner try reports a failure in one entry as -40, so it is not
                        // mistaken for the -41 used for archive-level errors.
                        try {
                            // Get zip entry as input stream.
                            using (System.IO.Stream zipStream = zipFile.GetInputStream(zipEntry)) {
                                if (verbose) {
                                    UnityEngine.Debug.Log("ExtractZipContent fullOutputPath: " + fullOutputPath);
                                }

                                // Log zip entry path in export folder
                                log = log + "\nExtractZipContent fullOutputPath: " + fullOutputPath;
                                // Set zip entry as file stream with local path
                                using (System.IO.FileStream fileStream = System.IO.File.Create(fullOutputPath)) {
                                    // Buffer for stream util
                                    byte[] buffer = new byte[4096];
                                    // Convert zip entry to file
                                    ICSharpCode.SharpZipLib.Core.StreamUtils.Copy(zipStream, fileStream, buffer);
                                }

                                // Incremented only after the output stream has been closed, so a
                                // partially written file is never counted.
                                extractedFileCount++;
                            }
                        } catch (System.Exception entryException) {
                            if (verbose) {
                                UnityEngine.Debug.Log("Error extracting zip file -40: " + entryException.Message);
                            }

                            log = log + "\nError extracting zip file: -40, " + entryException.Message;
                            result = -40;
                            // Stops at the first failing entry. Later entries are not attempted.
                            break;
                        }
                    }
                }
            }
        } catch (System.Exception exception) {
            if (verbose) {
                // Inside here means there is an extraction error
                UnityEngine.Debug.Log("ExtractZipContent exception: " + exception);
            }

            // Any failure outside the per-entry try ends here, including creating the parent
            // directory.
            log = log + "\nError extracting zip file: -41, " + exception.Message;
            result = -41;
        }

        // Return result
        return result;
    }

    private static bool IsInsideFolder(string baseFolder, string path) {
        // An empty baseFolder is treated as the current working directory.
        string basePath = System.IO.Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
        // Adding a trailing separator keeps a sibling folder from matching. Without it, base
        // "C:\out" would prefix-match "C:\output\a.txt".
        if (!basePath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) && !basePath.EndsWith(System.IO.Path.AltDirectorySeparatorChar.ToString())) {
            basePath += System.IO.Path.DirectorySeparatorChar;
        }

        string fullPath = System.IO.Path.GetFullPath(path);
        // The ordinal comparison is case-sensitive, so a path that differs from the base only in
        // letter case counts as outside.
        return fullPath.StartsWith(basePath, System.StringComparison.Ordinal);
    }
}
