/*
 * Builds two maps keyed by column position from one ordered title array, filled in the static
 * constructor so both are complete before either is first read. A column's type comes from its
 * title alone: an empty title gives an empty type, the three count titles give "int", and every
 * other title gives "string".
 */
using System.Collections.Generic;

// Titles and data types of the 53 catalog CSV columns, in the order CsvManager.ExportCsv writes
// them. Columns the form does not fill have an empty title and type.
public static class YadeCommon
{
    public static Dictionary<int, string> ColumnTitles = new Dictionary<int, string>();
    public static Dictionary<int, string> ColumnDataTypes = new Dictionary<int, string>();

    static YadeCommon()
    {
        string[] titles = {
            "name", "author", "description", "language", "minimumAge", "password", "hashtags", "date", "time",
            "icon01", "icon02", "icon03",
            "mainGalleryUrl", "mainGalleryMirror1Url", "mainGalleryMirror2Url",
            "highGalleryUrl", "highGalleryMirror1Url", "highGalleryMirror2Url",
            "thumb1Url", "thumb1Mirror1Url", "thumb1Mirror2Url",
            "thumb2Url", "thumb2Mirror1Url", "thumb2Mirror2Url",
            "thumb3Url", "thumb3Mirror1Url", "thumb3Mirror2Url",
            "", "", "", "", "", "",
            "md5Hash", "fileSize", "numberOfImages", "",
            "thumb16_9Url", "thumb16_9Mirror1Url", "thumb16_9Mirror2Url", "", "",
            "shortTitle", "", "", "", "", "", "", "", "", "", ""
        };
        for (int i = 0; i < titles.Length; i++)
        {
            // The array index is the column position; for example, "fileSize" sits at index 34, so
            // ColumnTitles[34] is "fileSize" and ColumnDataTypes[34] is "int".
            ColumnTitles[i] = titles[i];
            // Titles are matched exactly and case-sensitively, so a renamed count column would
            // silently become "string".
            if (titles[i] == "")
                ColumnDataTypes[i] = "";
            else if (titles[i] == "minimumAge" || titles[i] == "fileSize" || titles[i] == "numberOfImages")
                ColumnDataTypes[i] = "int";
            else
                ColumnDataTypes[i] = "string";
        }
    }
}
