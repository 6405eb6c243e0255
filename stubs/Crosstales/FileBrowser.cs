// Stands in for Crosstales FileBrowser (Crosstales.FB) and its Singleton base (Crosstales.Common.Util).
// A dialog prints `Dialog: <title>` through UnityEngine.Engine.ReadLine and takes the next input line as the answer:
// one path, or several separated by '|'. A relative path is taken from the dialog's start folder when that exists,
// else from the current folder. An empty line or the end of input cancels: "" (never null) or an empty array.
// The async variants raise their completion event at once (callers subscribe before calling), also on cancel.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Crosstales.Common.Util
{
    public abstract class Singleton<T> where T : Singleton<T>, new()
    {
        static T instance;
        public static T Instance => instance ??= new T();
    }
}

namespace Crosstales.FB
{
    public struct ExtensionFilter
    {
        public string Name;
        public string[] Extensions;
        public ExtensionFilter(string filterName, params string[] filterExtensions) { Name = filterName; Extensions = filterExtensions; }
    }

    public class FileBrowser : Common.Util.Singleton<FileBrowser>
    {
        public delegate void OpenFilesComplete(bool selected, string singleFile, string[] files);
        public delegate void SaveFileComplete(bool selected, string file);

        public event OpenFilesComplete OnOpenFilesComplete;
        public event SaveFileComplete OnSaveFileComplete;

        static string[] Ask(string title, string directory)
        {
            string answer = Engine.ReadLine("Dialog: " + title);
            if (string.IsNullOrWhiteSpace(answer)) return new string[0];
            string start = !string.IsNullOrEmpty(directory) && Directory.Exists(directory) ? directory : Directory.GetCurrentDirectory();
            return answer.Split('|').Select(p => p.Trim().Trim('"')).Where(p => p.Length > 0).Select(p => Path.GetFullPath(p, start)).ToArray();
        }

        public string OpenSingleFile(string title, string directory, string defaultName, params string[] extensions) => Ask(title, directory).FirstOrDefault() ?? "";

        public string OpenSingleFolder(string title, string directory) => Ask(title, directory).FirstOrDefault() ?? "";

        public void OpenSingleFileAsync(string title, string directory, string defaultName, params ExtensionFilter[] extensions) =>
            OpenFilesAsync(title, directory, defaultName, false, extensions);

        public void OpenFilesAsync(string title, string directory, string defaultName, bool multiselect, params ExtensionFilter[] extensions)
        {
            string[] files = Ask(title, directory);
            if (!multiselect) files = files.Take(1).ToArray();
            OnOpenFilesComplete?.Invoke(files.Length > 0, files.FirstOrDefault() ?? "", files);
        }

        // The first extension is appended when the chosen name does not end with it, as a save dialog does.
        public void SaveFileAsync(string title, string directory, string defaultName, params string[] extensions)
        {
            string file = Ask(title, directory).FirstOrDefault() ?? "";
            string ext = extensions != null && extensions.Length > 0 ? extensions[0] : null;
            if (file.Length > 0 && !string.IsNullOrEmpty(ext) && ext != "*" && !file.EndsWith("." + ext, StringComparison.OrdinalIgnoreCase))
                file += "." + ext;
            OnSaveFileComplete?.Invoke(file.Length > 0, file);
        }
    }
}
