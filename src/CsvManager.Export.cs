/*
 * Builds one CSV data row from the form's text fields and dropdowns and writes it to a CSV named
 * after the project, inside a folder of that name next to the saved project file. Every value
 * passes through QuoteIfComma and is followed by a comma. If the append field names an existing
 * file, that file's first two lines are kept as the header, the new row goes right after them, and
 * its remaining lines follow. The combined text is then written to the project's CSV path, not
 * back to the append file. Otherwise AppendCsvHeaderLines supplies the header and a new file is
 * written. Failures are logged with Debug.Log and end the export without throwing.
 */
using System;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public partial class CsvManager : MonoBehaviour
{
    public void ExportCsv()
    {
        // The output folder is derived from the project file path, so nothing can be exported
        // until the project has been saved once.
        if (string.IsNullOrEmpty(projectManager.projectFileNameAndPath))
        {
            Debug.Log("ExportCsv: save project first as otherwise there is no project folder to export to!");
            return;
        }
        Debug.Log("ExportCsv to project folder: " + projectManager.projectFileNameAndPath);

        string directoryWithCSVFile = Path.GetDirectoryName(projectManager.projectFileNameAndPath);
        string projectName = Path.GetFileNameWithoutExtension(projectManager.projectFileNameAndPath);
        // Example: a project at C:\Work\MyShow.proj gives directory C:\Work and name MyShow, so
        // the folder is C:\Work/MyShow and the CSV is written to C:/Work/MyShow/MyShow.csv once
        // backslashes are replaced.
        string outputFolder = directoryWithCSVFile + "/" + projectName;

        // Backslashes from the directory part become forward slashes, so the whole path uses a
        // single separator.
        outputFolder = outputFolder.Replace("\\", "/");

        // If the folder cannot be created, the export stops here, before any file is read or
        // written.
        if (!FileHelper.createFolderIfItDoesNotExist(outputFolder))
        {
            Debug.Log(
                "ExportCsv: was not able to create the folder: " + outputFolder);
            return;
        }

        string csvFilename = outputFolder + "/" + projectName + ".csv";

        try
        {
            string fileContent = string.Empty;

            bool appendFunctionalityEnabled = false;
            // Append mode is used only when this text is non-empty and names an existing file. A
            // path that does not exist falls back to writing a new file with headers.
            string appendFilename = inputFieldAppendCSV.text;

            if (!string.IsNullOrEmpty(inputFieldAppendCSV.text) && System.IO.File.Exists(inputFieldAppendCSV.text))
                appendFunctionalityEnabled = true;

            //If we are not in append-functionality: The output file is a new file, we generate headers:
            if (!appendFunctionalityEnabled)
                AppendCsvHeaderLines(ref fileContent);

            // The order of these values fixes the column order of the row. Moving, adding or
            // removing one shifts every later column.
            fileContent = fileContent + QuoteIfComma(nameInputField.text) + ",";
            fileContent = fileContent + QuoteIfComma(authorInputField.text) + ",";
            fileContent = fileContent + QuoteIfComma(descriptionInputField.text) + ",";
            fileContent = fileContent + QuoteIfComma(languageInputField.text) + ",";
            fileContent = fileContent + QuoteIfComma(minimumAgeInputField.text) + ",";
            fileContent = fileContent + QuoteIfComma(passwordInputField.text) + ",";
            fileContent = fileContent + QuoteIfComma(hashtagsInputField.text) + ",";
            fileContent = fileContent + QuoteIfComma(dateInputField.text) + ",";
            fileContent = fileContent + QuoteIfComma(timeInputField.text) + ",";
            // Each dropdown contributes the display text of its selected option, looked up by
            // index in options.
            fileContent = fileContent + QuoteIfComma(icon1Dropdown.options[icon1Dropdown.value].text) + ",";
            fileContent = fileContent + QuoteIfComma(icon2Dropdown.options[icon2Dropdown.value].text) + ",";
            fileContent = fileContent + QuoteIfComma(icon3Dropdown.options[icon3Dropdown.value].text) + ",";

            //2:1 images
            fileContent = fileContent + QuoteIfComma(mainGalleryURLInputField.text) + ",";
            fileContent = fileContent + QuoteIfComma(mainGalleryMirror1URLInputField.text) + ",";
            fileContent = fileContent + QuoteIfComma(mainGalleryMirror2URLInputField.text) + ",";

            //16:9 images
            fileContent = fileContent + QuoteIfComma(highGalleryURLInputField.text) + ",";
            fileContent = fileContent + QuoteIfComma(highGalleryMirror1URLInputField.text) + ",";
            fileContent = fileContent + QuoteIfComma(highGalleryMirror2URLInputField.text) + ",";

            fileContent = fileContent + QuoteIfComma(thumb1URLInputField.text) + ",";
            fileContent = fileContent + QuoteIfComma(thumb1Mirror1URLInputField.text) + ",";
            fileContent = fileContent + QuoteIfComma(thumb1Mirror2URLInputField.text) + ",";
            fileContent = fileContent + QuoteIfComma(thumb2URLInputField.text) + ",";
            fileContent = fileContent + QuoteIfComma(thumb2Mirror1URLInputField.text) + ",";
            fileContent = fileContent + QuoteIfComma(thumb2Mirror2URLInputField.text) + ",";
            fileContent = fileContent + QuoteIfComma(thumb3URLInputField.text) + ",";
            fileContent = fileContent + QuoteIfComma(thumb3Mirror1URLInputField.text) + ",";
            fileContent = fileContent + QuoteIfComma(thumb3Mirror2URLInputField.text) + ",";

            // Bare commas emit empty columns, so the values after them stay in their fixed
            // positions. There are six here, one before the thumb 16:9 values, two after them and
            // ten at the end of the row.
            fileContent += ",";
            fileContent += ",";
            fileContent += ",";
            fileContent += ",";
            fileContent += ",";
            fileContent += ",";
            fileContent = fileContent + QuoteIfComma(md5HashInputField.text) + ",";
            fileContent = fileContent + QuoteIfComma(fileSizeInputField.text) + ",";
            fileContent = fileContent + QuoteIfComma(numberOfImagesInputField.text) + ",";
            fileContent += ",";
            fileContent = fileContent + QuoteIfComma(thumb16_9URLInputField.text) + ",";
            fileContent = fileContent + QuoteIfComma(thumb16_9Mirror1URLInputField.text) + ",";
            fileContent = fileContent + QuoteIfComma(thumb16_9Mirror2URLInputField.text) + ",";
            fileContent += ",";
            fileContent += ",";
            fileContent = fileContent + QuoteIfComma(shortTitleInputField.text) + ",";
            fileContent += ",";
            fileContent += ",";
            fileContent += ",";
            fileContent += ",";
            fileContent += ",";
            fileContent += ",";
            fileContent += ",";
            fileContent += ",";
            fileContent += ",";
            fileContent += ",";
            // Rows end with "\n" only. The append branch also splits and rejoins on "\n", so both
            // paths produce the same line endings.
            fileContent += "\n";

            //Done populating the full line!

            if (!appendFunctionalityEnabled)
            {
                string outputPath = csvFilename;
                // Paths of 260 characters or more get the Windows extended-length prefix \\?\ so
                // the file API accepts them. A path that already has the prefix is left unchanged.
                if (outputPath.Length >= 260 &&
                    !outputPath.StartsWith(@"\\?\"))
                {
                    var numCharacters = outputPath.Length;
                    outputPath = @"\\?\" + outputPath;
                    Debug.Log("ExportCsv. Changed fileName due to length (" + numCharacters + "): " + outputPath);
                }

                try
                {
                    // FileMode.Create truncates an existing CSV at this path. FileShare.ReadWrite
                    // lets other processes keep the file open for reading or writing while it is
                    // written.
                    using (var fileStream = new FileStream(outputPath, FileMode.Create, FileAccess.Write,
                               FileShare.ReadWrite))
                    {
                        using (StreamWriter streamWriter = new StreamWriter(fileStream))
                        {
                            streamWriter.Write(fileContent);
                        }
                    }
                }
                catch (Exception e)
                {
                    Debug.Log(@"ExportCsv. Exception for " + outputPath + " " + e.Message);
                }
            }
            //Else if we are in append-functionality:
            else
            {
                // The append source is the path typed into the UI. It is only read, because the
                // result is written to csvFilename.
                string appendPath = appendFilename;

                if (appendPath.Length >= 260 &&
                    !appendPath.StartsWith(@"\\?\"))
                {
                    var numCharacters = appendPath.Length;
                    appendPath = @"\\?\" + appendPath;
                    Debug.Log("ExportCsv. Changed appendFilename due to length (" + numCharacters + "): " + appendPath);
                }

                //Read existing csv to append into a string
                string[] outputPreviousLines = null;

                try
                {
                    using (var fileStream = new FileStream(appendPath, FileMode.Open, FileAccess.Read,
                               FileShare.ReadWrite))
                    {
                        using (var streamReader = new StreamReader(fileStream))
                        {
                            // Splitting with StringSplitOptions.None keeps empty entries. For
                            // example, "h1\nh2\nr1\n" becomes ["h1","h2","r1",""], and that
                            // trailing empty element later restores the final newline.
                            outputPreviousLines =
                                streamReader.ReadToEnd().Split(new[] { "\n" },
                                    StringSplitOptions.None);
                        }
                    }
                }
                catch (Exception e)
                {
                    // A read failure ends the export before anything is written, so no partial
                    // output file is created.
                    Debug.Log(@"ExportCsv. Error reading file " + appendPath + " : " + e.Message);
                    return;
                }

                // Fewer than two elements means the file has no newline at all, so it cannot hold
                // the two-line header this code expects.
                if (outputPreviousLines.Length < 2)
                {
                    Debug.Log(
                        "ExportCsv. The existing CSV file to append does not contain header lines: " +
                        appendPath);
                    return;
                }

                //Get first two lines (the csv header)
                var headerLines = outputPreviousLines.Take(2).ToArray();
                // Trace with the example above: "h1\nh2\n" plus the new row plus the join of
                // ["r1",""], which is "r1\n". The newest row therefore comes first under the
                // header, and the older rows follow in their original order.
                var fileContentCombined = string.Join("\n", headerLines) +
                                          "\n";

                //Append new CSV-content to header lines
                fileContentCombined += fileContent;

                //Append rest of original CSV-file to new CSV-content:
                fileContentCombined += string.Join("\n",
                    outputPreviousLines.Skip(2));

                // The combined content always goes to the project's CSV path. The append source
                // stays unchanged unless both paths name the same file.
                string outputPath = csvFilename;
                if (outputPath.Length >= 260 &&
                    !outputPath.StartsWith(@"\\?\"))
                {
                    var numCharacters = outputPath.Length;
                    outputPath = @"\\?\" + outputPath;
                    Debug.Log("ExportCsv. Changed fileName due to length (" + numCharacters + "): " + outputPath);
                }

                //Generate 'new' CSV-file by writing the full contents:
                try
                {
                    // If the append source is csvFilename itself, it has already been fully read
                    // into memory, so truncating it here loses no data.
                    using (var fileStream = new FileStream(outputPath, FileMode.Create, FileAccess.Write,
                               FileShare.ReadWrite))
                    {
                        using (StreamWriter streamWriter = new StreamWriter(fileStream))
                        {
                            streamWriter.Write(fileContentCombined);
                        }
                    }
                }
                catch (Exception e)
                {
                    Debug.Log(@"ExportCsv. Error writing file " + outputPath + " : " + e.Message);
                }
            }

        }
        catch (IOException eIO)
        {
            // Inner try blocks already catch and log the actual file reads and writes. These outer
            // handlers cover errors raised while the row is being built or outside those blocks.
            Debug.Log(@"ExportCsv. IOException for " + csvFilename + " " + eIO.Message);
        }
        catch (UnauthorizedAccessException eU)
        {
            Debug.Log(@"ExportCsv. UnauthorizedAccessException for " + csvFilename + " " +
                      eU.Message);
        }
        catch (Exception e)
        {
            Debug.Log(@"ExportCsv. Exception for " + csvFilename + " " + e.Message);
        }
    }
}
