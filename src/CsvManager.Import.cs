/*
 * Loads one data row from a CSV file stored beside the project file and copies its fields into the
 * form's input fields and dropdowns. ImportCSV builds the path, reads the whole file, takes the
 * line under two header lines, and splits it on commas that are outside double quotes. Fields are
 * then assigned by fixed column position, and icon columns select a dropdown option by its text.
 * AppendCsvHeaderLines writes those two header lines, column titles and then data types, for 53
 * columns.
 */
using System;
using UnityEngine;
using TMPro;
using System.IO;

public partial class CsvManager : MonoBehaviour
{
    /// <summary>
    /// Finds the first option the matcher accepts for optionName; when none does, FindIndex returns
    /// -1 and the dropdown keeps its current selection.
    /// </summary>
    void SelectDropdownOption2(TMP_Dropdown dropdown, string optionName)
    {
        var matcher = new OptionTextMatcher();
        matcher.optionText = optionName;

        int valueIndex = dropdown.options.FindIndex(matcher.MatchesOptionText);
        if (valueIndex != -1)
        {
            dropdown.value = valueIndex;
        }
    }

    /// <summary>
    /// Same lookup and assignment as SelectDropdownOption2.
    /// </summary>
    void SetDropdownValue(TMP_Dropdown dropdown, string optionName)
    {
        var matcher = new OptionTextMatcher();
        matcher.optionText = optionName;

        int valueIndex = dropdown.options.FindIndex(matcher.MatchesOptionText);
        if (valueIndex != -1)
        {
            dropdown.value = valueIndex;
        }
    }

    /// <summary>
    /// Same lookup and assignment as SelectDropdownOption2.
    /// </summary>
    void SetDropdownSelection(TMP_Dropdown dropdown, string optionName)
    {
        var matcher = new OptionTextMatcher();
        matcher.optionText = optionName;

        int valueIndex = dropdown.options.FindIndex(matcher.MatchesOptionText);
        if (valueIndex != -1)
        {
            dropdown.value = valueIndex;
        }
    }


    /// <summary>
    /// Appends two comma-separated lines for indices 0 to 52, each ending in a newline. A missing
    /// entry writes "Unknown", so each line still has 53 values. The string is passed by ref
    /// because concatenation makes a new string that the caller must receive.
    /// </summary>
    void AppendCsvHeaderLines(ref string fileContent)
    {
        try
        {
            for (int i = 0; i <= 52; i++)
            {
                string columnName;
                if (YadeCommon.ColumnTitles.TryGetValue(i, out columnName))
                {
                    fileContent = fileContent + columnName;
                }
                else
                {
                    Debug.Log($"Column index {i} does not have a corresponding title.");
                    fileContent = fileContent + "Unknown";
                }

                // This puts commas only between values: 53 values get 52 commas and no trailing
                // comma.
                if (i < 52) fileContent = fileContent + ",";
            }

            fileContent = fileContent + "\n";
        }
        catch (Exception ex)
        {
            // An exception partway leaves a partial line without its newline in fileContent, and
            // the data-type block below still runs.
            Debug.LogError("An error occurred while processing column names: " + ex.Message);
        }

        try
        {
            for (int i = 0; i <= 52; i++)
            {
                string columnDataType;
                if (YadeCommon.ColumnDataTypes.TryGetValue(i, out columnDataType))
                {
                    fileContent = fileContent + columnDataType;
                }
                else
                {
                    Debug.Log($"Column index {i} does not have a corresponding data type.");
                    fileContent = fileContent + "Unknown";
                }

                if (i < 52) fileContent = fileContent + ",";
            }
            fileContent = fileContent + "\n";
        }
        catch (Exception ex)
        {
            Debug.LogError("An error occurred while processing column data types: " + ex.Message);
        }
    }

    /// <summary>
    /// For a project file at C:/p/Show.proj the path becomes C:/p/Show/Show.csv: a folder named
    /// after the project, holding a CSV of the same name.
    /// </summary>
    public void ImportCSV()
    {
        Debug.Log("ImportCSV from project folder");

        string projectDirectoryPath = Path.GetDirectoryName(projectManager.projectFileNameAndPath);
        string projectFileNameWithoutEnding = Path.GetFileNameWithoutExtension(projectManager.projectFileNameAndPath);

        string csvFilePath = projectDirectoryPath + "/" + projectFileNameWithoutEnding + "/" + projectFileNameWithoutEnding + ".csv";

        // Backslashes from Path.GetDirectoryName become forward slashes, so the whole path uses
        // one separator.
        csvFilePath = csvFilePath.Replace("\\", "/");

        // Check the length of csvFilePath. If greater than 260 characters, the following lines will throw
        // an exception, so we need to do something about it.
        if (csvFilePath.Length >= 260 && !csvFilePath.StartsWith(@"\\?\"))
        {
            // Kept only so the log can show the length that triggered the prefix.
            int originalLength = csvFilePath.Length;

            csvFilePath = @"\\?\" + csvFilePath;

            Debug.Log($"ImportCSV. Changed csvFilePath due to length ({originalLength}): " + csvFilePath);
        }


        string importedCSV = string.Empty;
        try
        {
            // FileShare.ReadWrite allows the open to succeed while another handle has the file
            // open for reading or writing.
            using (FileStream fs = new FileStream(csvFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (StreamReader reader = new StreamReader(fs))
            {
                importedCSV = reader.ReadToEnd();
            }
        }
        catch (Exception ex)        //  FileNotFoundException
        {
            Debug.Log("ImportCSV. Exception for " + csvFilePath + " " + ex.Message);
            // On any read failure, no field is touched.
            return;
        }

        //  remove white spaces at begin and end of string; the row is the line under the two header lines
        string[] csvLines = importedCSV.Trim().Split('\n');
        // With fewer than three lines, dataLine is empty, Regex.Split returns a single empty
        // field, and the length check below ends the import. Trim also strips a trailing '\r' left
        // by splitting CRLF text on '\n'.
        var dataLine = csvLines.Length > 2 ? csvLines[2].Trim() : "";
        var commaSeparatorStr = ",";
        // Splits on the commas outside double quotes, so a quoted value (QuoteIfComma) keeps its commas.
        string[] wordsInLine = System.Text.RegularExpressions.Regex.Split(dataLine, commaSeparatorStr + "(?=(?:[^\"]*\"[^\"]*\")*[^\"]*$)");

        // Fewer fields than ExpectedWordsInLine aborts the import before any field is set, so the form is
        // never left half-filled.
        if (wordsInLine.Length < ExpectedWordsInLine)
        {
            Debug.Log("ImportCSV. ERROR!! wordsInLine.Length: " + wordsInLine.Length + " < expectedWordsInLine " + ExpectedWordsInLine);
            return;
        }

        // Columns 0 to 8 are text fields, taken in file order.
        nameInputField.text = UnquoteField(wordsInLine[0]);
        authorInputField.text = UnquoteField(wordsInLine[1]);
        descriptionInputField.text = UnquoteField(wordsInLine[2]);
        languageInputField.text = UnquoteField(wordsInLine[3]);
        minimumAgeInputField.text = UnquoteField(wordsInLine[4]);
        passwordInputField.text = UnquoteField(wordsInLine[5]);
        hashtagsInputField.text = UnquoteField(wordsInLine[6]);
        dateInputField.text = UnquoteField(wordsInLine[7]);
        timeInputField.text = UnquoteField(wordsInLine[8]);

        // Icon columns hold option text; text that matches no option leaves that dropdown
        // unchanged.
        SelectDropdownOption2(icon1Dropdown, UnquoteField(wordsInLine[9]));
        SelectDropdownOption2(icon2Dropdown, UnquoteField(wordsInLine[10]));
        SelectDropdownOption2(icon3Dropdown, UnquoteField(wordsInLine[11]));
        mainGalleryURLInputField.text = UnquoteField(wordsInLine[12]);
        mainGalleryMirror1URLInputField.text = UnquoteField(wordsInLine[13]);
        mainGalleryMirror2URLInputField.text = UnquoteField(wordsInLine[14]);
        highGalleryURLInputField.text = UnquoteField(wordsInLine[15]);
        highGalleryMirror1URLInputField.text = UnquoteField(wordsInLine[16]);
        highGalleryMirror2URLInputField.text = UnquoteField(wordsInLine[17]);
        thumb1URLInputField.text = UnquoteField(wordsInLine[18]);
        thumb1Mirror1URLInputField.text = UnquoteField(wordsInLine[19]);
        thumb1Mirror2URLInputField.text = UnquoteField(wordsInLine[20]);
        thumb2URLInputField.text = UnquoteField(wordsInLine[21]);
        thumb2Mirror1URLInputField.text = UnquoteField(wordsInLine[22]);
        thumb2Mirror2URLInputField.text = UnquoteField(wordsInLine[23]);
        thumb3URLInputField.text = UnquoteField(wordsInLine[24]);
        thumb3Mirror1URLInputField.text = UnquoteField(wordsInLine[25]);
        thumb3Mirror2URLInputField.text = UnquoteField(wordsInLine[26]);

        // Columns 27 to 32 and 36 are skipped; no field reads them.
        md5HashInputField.text = UnquoteField(wordsInLine[33]);
        fileSizeInputField.text = UnquoteField(wordsInLine[34]);
        numberOfImagesInputField.text = UnquoteField(wordsInLine[35]);

        thumb16_9URLInputField.text = UnquoteField(wordsInLine[37]);
        thumb16_9Mirror1URLInputField.text = UnquoteField(wordsInLine[38]);
        thumb16_9Mirror2URLInputField.text = UnquoteField(wordsInLine[39]);
        // Columns 40 and 41, and any after 42, are read into no field.
        shortTitleInputField.text = UnquoteField(wordsInLine[42]);
    }
}
